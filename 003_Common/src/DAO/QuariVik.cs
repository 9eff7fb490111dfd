/*
 * Client for a tracking service that takes in device positions and answers position queries for an
 * event's contestants. Two HttpClients share one handler, so they also share its connection cap
 * (quarivik_concurrentRequests, 128 by default) and its setting of no automatic decompression.
 * Each method builds a path, and some also build a JSON or plain-text body. Each returns the
 * response stream from request or requestException. GetLastPositions and GetAllGpsPostions add
 * typed deserialization on top of the stream methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

using Common.EQ;

using EQ;
using EQ.Data;

using log4net;

using Newtonsoft.Json;

namespace Common.DAO
{
    public class QuariVik : Base
    {
        private static QuariVik instance;

        public static QuariVik Instance
        {
            get
            {
                if (instance == null)
                    instance = new QuariVik(Config.GetAppSetting("eqt_connection", "http://app002.svc.example:6001"));
                return instance;
            }
        }

        private readonly HttpClient client;

        private readonly HttpClient privateClient;

        private static readonly ILog log = LogManager.GetLogger(typeof(QuariVik));

        public QuariVik(string url)
        {
            var messageHandler = new HttpClientHandler
            {
                AutomaticDecompression = DecompressionMethods.None,
                MaxConnectionsPerServer = Config.GetAppSetting("quarivik_concurrentRequests", 128)
            };
            // A trailing slash on the base lets relative paths without a leading slash resolve
            // beneath it. Paths that start with a slash resolve from the host root instead.
            this.client = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(url + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
            this.privateClient = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(url + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
            // privateClient sends an explicit Host header equal to the host parsed from the
            // configured address.
            this.privateClient.DefaultRequestHeaders.Host = new Uri(url).Host;
        }
        /// <summary>
        /// Posts the position as Newtonsoft JSON through request, while the other calls in this
        /// class go through requestException.
        /// </summary>
        public Stream NewDevicePosition(DevicePosition gps)
        {
            var path = "NewDevicePosition";
            var content = new StringContent(JsonConvert.SerializeObject(gps), Encoding.UTF8, "application/json");
            return request(client,path, HttpMethod.Post, content);
        }

        public Stream ForceDistance(int eventId,int eduid, int meter)
        {
            // eventId goes in the path, and eduid and meter go in the query. The request is sent
            // with only the path and method.
            var path = string.Format("/ForceDistance/{0}?eduid={1}&meter={2}", eventId, eduid, meter);
            var content = new StringContent(string.Join(",", new object[] { eventId}), Encoding.UTF8, "application/json");
            return requestException(client, path, HttpMethod.Post);
        }

        public Stream ForceSpeed(int eventId, int eduid, decimal metersprsecond)
        {
            // Speed is written in invariant culture so the decimal separator stays a dot. For
            // example, 4.5 m/s is sent as metersprsecond=4.5 whatever the machine's culture.
            var path = string.Format("/ForceSpeed/{0}?eduid={1}&metersprsecond={2}", eventId, eduid, metersprsecond.ToString(System.Globalization.CultureInfo.InvariantCulture));
            var content = new StringContent(string.Join(",", new object[] { eventId }), Encoding.UTF8, "application/json");
            return requestException(client, path, HttpMethod.Post);
        }

        public Stream GetLastPositionStream(int eventId, List<int> raceContestantIds)
        {
            // Contestant ids are comma-joined: [3, 7] gives uid=3,7, and an empty list sends uid=
            // with no value.
            var path = string.Format("public/LastPosition/{0}?uid={1}", eventId, string.Join(",", raceContestantIds));
            return requestException(client, path, HttpMethod.Get);
        }

        public Stream GetLastPositionExStream(int eventId, List<int> raceContestantIds, int RecalcForNextToBeat)
        {
            // Same query as GetLastPositionStream plus RecalcForNextToBeat, which is sent as its
            // integer value.
            var path = string.Format("public/LastPositionEx/{0}?uid={1}&RecalcForNextToBeat={2}", eventId, string.Join(",", raceContestantIds), RecalcForNextToBeat);
            return requestException(client, path, HttpMethod.Get);
        }


        public Stream GetTimePositions(int eventId, List<int> raceContestantIds, int secondsFrom = 0, int secondsTo = 999999)
        {
            // Here the ids travel in the body as a comma-separated string labelled
            // application/json, and the seconds window goes in the query. With the defaults the
            // window runs from 0 to 999999.
            var path = string.Format("/public/GetTimePositions/{0}?secondsFrom={1}&secondsTo={2}", eventId, secondsFrom, secondsTo);
            var content = new StringContent(string.Join(",", raceContestantIds), Encoding.UTF8, "application/json");
            return requestException(client, path, HttpMethod.Post, content);
        }



        public Stream GetLastPositionStream(int eventId, string type, int raceId, string gender, bool leading)
        {
            // The arguments go in an object array, so they fill the placeholders by index: raceId
            // fills etappeuid at index 3, and leading true is sent as L while false sends an empty
            // value.
            var path = string.Format("public/LastPositionByPushKey/{0}?pushtype={1}&leading={2}&etappeuid={3}&gender={4}", new object[]{ eventId, type, leading?"L":"", raceId, gender});
            return  requestException(client,path, HttpMethod.Get);
        }

        public Stream GetLastPositionsStream(int eventId, List<int> ids, DateTime? before = null)
        {
            // A null before leaves the query value empty. Otherwise the time is written to
            // millisecond precision in invariant culture, for example T12:30:05.250.
            var beforeString = before?.ToString(
                "yyyy-MM-ddTHH:mm:ss.fff",
                System.Globalization.CultureInfo.InvariantCulture
            );
            var path = $"GetLastPositionsPost/{eventId}?before={beforeString}";
            // Ids are sent comma-separated as a plain-text body, so an empty list gives an empty
            // body.
            var content = new StringContent(string.Join(",", ids) ?? "", Encoding.UTF8, "text/plain");
            var response = requestException(client, path, HttpMethod.Post, content);
            return response;
        }


        public List<LastPositionPrivateResponse> GetLastPositions(int eventId, List<int> ids, DateTime? before = null)
        {
            var stream = this.GetLastPositionsStream(eventId, ids, before);
            return DeserializeStream<List<LastPositionPrivateResponse>>(stream);
        }


        public Stream GetAllGpsPositionsStream(int eventId, int raceContestantId)
        {
            var path = $"GetAllGpsPositions/{eventId}?eduid={raceContestantId}";
            // Posts an empty body, so the contestant is identified only by eduid in the query.
            var content = new StringContent("");
            var response = requestException(client, path, HttpMethod.Post, content);
            return response;
        }

        public List<GpsPoint> GetAllGpsPostions(int eventId, int raceContestantId)
        {
            var stream = this.GetAllGpsPositionsStream(eventId, raceContestantId);
            return DeserializeStream<List<GpsPoint>>(stream);
        }

        public Stream GetDetails(int eventId, List<int> eduids)
        {
            // The ids are comma-joined into the query, and the POST carries only the path and
            // method.
            var path = $"GetDetails/{eventId}?eduids={string.Join(",", eduids)}";
            var contents = requestException(client, path, HttpMethod.Post);

            return contents;
        }


        public Stream GetGpsTrace()
        {
            // Takes no arguments, so the request depends only on the base address.
            var path = $"GetGpsTrace";
            var contents = requestException(client, path, HttpMethod.Get);

            return contents;
        }
    }
}
