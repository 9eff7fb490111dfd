/*
 * Sets or clears a contestant's start time on a timing service. Both operations send a GET to the
 * LTS_FENTANO_SetStart endpoint through the inherited request helper. A contestant is identified
 * by etappeDeltakerUID together with a device IMEI, and each call returns the raw response stream.
 */
#region

using System;
using System.IO;
using System.Net.Http;

using log4net;

using Newtonsoft.Json;
using EQ.Data;
using System.Globalization;

#endregion

namespace Common.DAO
{
    public class LTS : Base
    {
        private readonly string baseUrl;
        private static LTS instance;

        public static LTS Instance
        {
            get
            {
                if (instance == null)
                    instance = new LTS(Config.GetAppSetting("lts_connection", "https://ws2.public.example:5151"));
                return instance;
            }
        }

        private readonly HttpClient client;

        public LTS(string connection)
        {
            this.baseUrl = connection;
            var messageHandler = new HttpClientHandler
            {
                MaxConnectionsPerServer = Config.GetAppSetting("LTS_concurrentRequests", 128)
            };
            this.client = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(baseUrl + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
        }

        public Stream SetContestantStart(int etappeDeltakerUID, string imei, DateTime? startTime)
        {
            // A given time is formatted in invariant culture to whole seconds, for example
            // 14:05:09 with a T between date and time. No offset or kind is written. Without a
            // value, the literal now is sent.
            string time = startTime.HasValue ? (startTime ?? DateTime.MinValue).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) : "now";
            var path = $"LTS_FENTANO_SetStart?startTime={time}&etappedeltakeruid={etappeDeltakerUID}&imei={imei}";
            return request(client,path, HttpMethod.Get);
        }

        public Stream ClearContestantStart(int etappeDeltakerUID, string imei)
        {
            // Differs from SetContestantStart only by sending an empty startTime. Passing a null
            // time to SetContestantStart sends now instead, so clearing needs this method.
            var path = $"LTS_FENTANO_SetStart?startTime=&etappedeltakeruid={etappeDeltakerUID}&imei={imei}";
            return request(client, path, HttpMethod.Get);
        }
    }
}
