/*
 * Records one request's path, method and processing time along with the local time it was created.
 * Key joins method and path into one lowercased string.
 */
namespace Common.Timing
{
    using System;
    using System.Linq;
    using System.Web;

    public class RequestStatistics
    {
        public RequestStatistics() { }

        public RequestStatistics(string Path, string Method, long ProcessTime)
        {
            // The query string is dropped, so "/api/x?id=1" is stored as "/api/x".
            if (Path.Contains("?"))
            {
                Path = Path.Substring(0, Path.IndexOf("?"));
            }
            this.Path = Path;
            this.Method = Method;
            this.ProcessTime = ProcessTime;
            this.Time = DateTime.Now;
        }

        public string Path { get; internal set; }

        public string Method { get; internal set; }

        public long ProcessTime { get; internal set; }

        public DateTime Time { get; internal set; }

        /// <summary>
        /// Key
        /// </summary>
        public string Key()
        {
            // For example, method GET and path /Api/X give "get-/api/x".
            return $"{ Method }-{ Path }".ToLower();
        }
    }
}
