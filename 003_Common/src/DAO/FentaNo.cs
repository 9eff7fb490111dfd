/*
 * Client for a dispatch service at a configured host. The shared instance builds one HttpClient
 * with a 30-second timeout, no automatic decompression and a per-server connection cap taken from
 * configuration. Message batches and device messages are posted as Newtonsoft JSON bodies.
 * PostMessage hands the response stream back, while SetDeviceEvent and PostDeviceMessage reduce
 * the outcome to a success flag.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

using Common.EQ;

using EQ.Data;

using log4net;

using Newtonsoft.Json;

namespace Common.DAO
{
    public class FentaNo : Base
    {
        private static FentaNo instance;

        public static FentaNo Instance
        {
            get
            {
                if (instance == null)
                    instance = new FentaNo(Config.GetAppSetting("fentano_connection", "http://app001.svc.example:9005"));
                return instance;
            }
        }

        private readonly HttpClient client;

        private static readonly ILog log = LogManager.GetLogger(typeof(FentaNo));

        /// <summary>
        /// A trailing slash is added to the base address so relative paths such as DatabaseMessages
        /// resolve beneath it instead of replacing its last segment. The connection cap is 128 when
        /// fentano_concurrentRequests is not set.
        /// </summary>
        public FentaNo(string url)
        {
            var messageHandler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.None,
                MaxConnectionsPerServer = Config.GetAppSetting("fentano_concurrentRequests", 128)
            };
            this.client = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(url + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
        }

        public Stream PostMessage(Dictionary<int, List<DispatchMessage>> messages)
        {
            var path = "DatabaseMessages";
            // The dictionary serializes with its int keys as JSON property names, each mapping to
            // an array of DispatchMessage.
            var content = new StringContent(JsonConvert.SerializeObject(messages), Encoding.UTF8, "application/json");
            var contents = requestException(client, path, HttpMethod.Post, content);
            return contents;
        }

        public bool SetDeviceEvent(string appId, int eventId)
        {
            // appId is inserted without escaping. No method is passed, so the request uses
            // requestException's default method.
            var path = string.Format("device/event?appId={0}&eventId={1}", appId, eventId);
            // Any exception from the call turns into false. The response stream is not used, so
            // success only means nothing was thrown.
            try
            {
                var contents = requestException(client, path);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }

        public bool PostDeviceMessage(string appId, FirebaseMessage message)
        {
            var path = string.Format("Device/message/{0}", appId);
            // Serialization is inside the try as well, so a message that fails to serialize also
            // returns false instead of throwing.
            try
            {
                var content = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
                var contents = requestException(client, path, HttpMethod.Post, content);
            }
            catch (Exception e)
            {
                return false;
            }
            return true;
        }
    }
}
