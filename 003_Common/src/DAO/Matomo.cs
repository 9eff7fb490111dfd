/*
 * Reads live visitor counters from a Matomo server's HTTP API. Every request path is built by
 * pathBuilder, which prefixes the API module, the JSON format and the auth token from
 * configuration. GetLiveCounterStream returns the raw stream, and GetLiveCounter deserializes it
 * into LiveCounterResponse items.
 */
#region

using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using System;
using EQ.Data;
using Common.EQ;
using Common.EQ.Matomo;

#endregion

namespace Common.DAO
{
    public class Matomo : Base
    {
        private readonly string apikey;
        private readonly string baseUrl;
        private static Matomo instance;

        public static Matomo Instance
        {
            get
            {
                if (instance == null)
                    instance = new Matomo(Config.GetAppSetting("matomo_connection", ""), Config.GetAppSetting("matomo_apikey", ""));
                return instance;
            }
        }

        private readonly HttpClient client;

        /// <summary>
        /// Throws ArgumentNullException on an empty base address. Because the setting defaults to
        /// empty, the first Instance access fails unless matomo_connection is set. The key itself
        /// is not checked.
        /// </summary>
        protected Matomo(string baseurl, string apikey)
        {           
            if (String.IsNullOrEmpty(baseurl))
            {
                throw new ArgumentNullException("baseurl", "The baseurl cannot be null or empty");
            }
            this.apikey = apikey;
            this.baseUrl = baseurl;

            client = new HttpClient
            {
                BaseAddress = new Uri(this.baseUrl)
            };
        }


        public List<LiveCounterResponse> GetLiveCounter(int siteId=1, int lastMinutes = 3)
        {
            return DeserializeStream<List<LiveCounterResponse>>(GetLiveCounterStream(siteId, lastMinutes));
        }

        public Stream GetLiveCounterStream(int siteId = 1, int lastMinutes = 3)
        {
            // The defaults query site 1 for the last 3 minutes. For example, siteId 4 and
            // lastMinutes 10 append method=Live.getCounters&idSite=4&lastMinutes=10 after the
            // token.
            return  requestException(client,pathBuilder($"method=Live.getCounters&idSite={siteId}&lastMinutes={lastMinutes}"), HttpMethod.Get);
        }

        private string pathBuilder(string path)
        {
            // The leading slash makes the path resolve from the host root of the base address.
            return "/index.php?module=API&format=JSON&token_auth=" + apikey + "&"+ path;
        }
    }
}
