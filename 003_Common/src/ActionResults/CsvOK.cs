/*
 * Web API action result that returns a string as a 200 response with UTF-8 text/csv content,
 * linked to the originating request.
 */
using Microsoft.AspNetCore.Http;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace Common.ActionResults
{
    public class CsvOK : IHttpActionResult
    {
        private readonly string _value;
        private readonly HttpRequestMessage _request;

        public CsvOK(string value, HttpRequestMessage request)
        {
            _value = value;
            _request = request;
        }

        public Task<HttpResponseMessage> ExecuteAsync(CancellationToken cancellationToken)
        {
            var response = new HttpResponseMessage()
            {
                Content = new StringContent(_value, System.Text.Encoding.UTF8),
                RequestMessage = _request
            };
            // Assigning the header replaces StringContent's default text/plain type, and the
            // charset is set explicitly so clients decode the body as UTF-8.
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/csv") { CharSet = "utf-8" };
            return Task.FromResult(response);
        }
    }
}
