/*
 * Fetches partner API access entries from an integration service whose address comes from
 * configuration. GetPartnerAccessStream issues a GET through the inherited request helper and
 * returns the stream. GetPartnerAccess deserializes that stream into a list of ApiAccessInfo.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Common.Timing;

using Common.EQ;

#endregion

namespace Common.DAO
{
    public class IntegrationService : Base
    {
        private readonly string baseUrl;
        private static IntegrationService instance;

        public static IntegrationService Instance
        {
            get
            {
                if (instance == null)
                    instance = new IntegrationService(Config.GetAppSetting("integrationservice_connection", "http://localhost:9998"));
                return instance;
            }
        }

        private readonly HttpClient client;

        /// <summary>
        /// Same setup as the other clients here: a trailing slash on the base, a 30-second timeout,
        /// and connections per server capped by integrationservice_concurrentRequests, which
        /// defaults to 128.
        /// </summary>
        public IntegrationService(string url)
        {
            baseUrl = url;
            var messageHandler = new HttpClientHandler
            {
                MaxConnectionsPerServer = Config.GetAppSetting("integrationservice_concurrentRequests", 128)
            };
            this.client = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(url + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
        }

        #region Partner

        public Stream GetPartnerAccessStream(string partner)
        {
            // The partner name goes into the query unescaped. This call uses request rather than
            // requestException.
            var path = string.Format("PartnerAccess?partner={0}", partner);

            return request(client,path, HttpMethod.Get);
        }

        public List<ApiAccessInfo> GetPartnerAccess(string partner)
        {
            return DeserializeStream<List<ApiAccessInfo>>(GetPartnerAccessStream(partner));
        }
        #endregion Partners
    }
}
