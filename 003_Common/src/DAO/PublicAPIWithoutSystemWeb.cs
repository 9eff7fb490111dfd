/*
 * Supplies the shared API client built from application settings, rejects addresses that don't
 * start with "http", and sends every request through requestException with versioned paths such as
 * "v1/results".
 */
using log4net;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime;
using Microsoft.Extensions.Configuration;

namespace Common.DAO
{
    public class PublicAPIWithoutSystemWeb : PublicApi
    {
        private static PublicApi instance;
        /// <summary>
        /// Hides the base Instance. The first get builds the client from settings, and assigning
        /// null makes the next get build it again.
        /// </summary>
        new public static PublicApi Instance
        {
            get
            {
                if (instance==null)
                {
                    instance = new PublicAPIWithoutSystemWeb(
                        Config.GetAppSetting("api_connection", "http://api.service.example/Api"),
                        Config.GetAppSetting("api_noproxy", false),
                        Config.GetAppSetting("api_gzip", false),
                        Config.GetAppSetting("api_timeout", 30),
                        Config.GetAppSetting("apikey", ""));
                }
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        private PublicAPIWithoutSystemWeb(string url, bool noproxy = false)
            : base(url, noproxy) {

        }

        public PublicAPIWithoutSystemWeb(string url, bool noproxy = false, bool gzip = false, int timeout = 30, string apikey = null)
            : base(url, noproxy, gzip, timeout, apikey)
        {
            // This check runs after the base constructor, so the base receives the address before
            // it is checked.
            if (!url.StartsWith("http"))
            {
                throw new ArgumentException("url must start with http or https");
            }
        }

        protected override Stream request(HttpClient client, string path, HttpMethod method = null, HttpContent data = null, bool ignoreproxy = false, bool compress = false, bool throwonnonsuccess = false)
        {
            // The cast means any content other than StringContent throws InvalidCastException;
            // headers are passed as null.
            return requestException(client, path, method, (StringContent)data, ignoreproxy, compress, null);
        }

        protected override string pathBuilder(string path, string version = "v1")
        {
            // The version is joined to the path as given, so "events" becomes "v1/events".
            return version + "/" + path;
        }



        private static readonly ILog log = LogManager.GetLogger(typeof(PublicAPIWithoutSystemWeb));
    }
}
