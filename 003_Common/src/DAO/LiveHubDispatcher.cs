/*
 * Registers and removes hubs on a dispatcher service at a configured address, with a configurable
 * timeout in seconds that defaults to 30. AddHub turns a ConfigClient into a query string using
 * the inherited EncodeObjectAsQueryString. Both calls go through requestException and discard its
 * result.
 */
using System;
using System.Net.Http;

using Common.General.Configs;

using log4net;

namespace Common.DAO
{
    public class LiveHubDispatcher : Base
    {
        private readonly HttpClient client;

        private static LiveHubDispatcher instance;

        public static LiveHubDispatcher Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LiveHubDispatcher(Config.GetAppSetting("livehubdispatcher_connection", "http://app1.svc.example:9050/")
                        , Common.Config.GetAppSetting("livehubdispatcher_timeout", 30));
                }
                return instance;
            }
        }

        public LiveHubDispatcher(string liveHubDispatcherUrl, int timeout =30)
        {
            client = new HttpClient
            {
                BaseAddress = new Uri(liveHubDispatcherUrl + "/"),
                Timeout = new TimeSpan(0, 0, 0, timeout)
            };
        }

        public void AddHub(ConfigClient hubConfig)
        {
            // The path starts with a slash, so by Uri rules it resolves from the host root and
            // does not keep the base address's path.
            requestException(client, "/AddHub" + EncodeObjectAsQueryString(hubConfig));
        }

        public void RemoveHub(string type)
        {
            // type is appended without escaping.
            requestException(client, "/RemoveHub?type=" + type);
        }
    }
}
