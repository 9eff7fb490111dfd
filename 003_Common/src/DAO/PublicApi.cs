/*
 * Client of the public results API: logins and API keys, a user's events, one event with its
 * stations, passes, contestants and contestant photos. Every call goes through request with a path
 * from pathBuilder and reads the JSON answer; a header set with SetHeader goes with every later call.
 */
using Common.Timing;
using EQ.Data;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;

namespace Common.DAO
{
    public class PublicApi : Base
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PublicApi));
        private readonly HttpClient client;
        private readonly bool noproxy;
        private readonly bool gzip;

        /// <summary>
        /// The shared client, built once from the settings (PublicAPIWithoutSystemWeb.Instance).
        /// </summary>
        public static PublicApi Instance
        {
            get { return PublicAPIWithoutSystemWeb.Instance; }
        }

        public PublicApi(string url, bool noproxy = false)
            : this(url, noproxy, false, 30, null)
        {
        }

        public PublicApi(string url, bool noproxy, bool gzip, int timeout, string apikey)
        {
            this.noproxy = noproxy;
            this.gzip = gzip;
            client = new HttpClient
            {
                BaseAddress = new Uri(url.TrimEnd('/') + "/"),
                Timeout = new TimeSpan(0, 0, timeout)
            };
            if (!string.IsNullOrEmpty(apikey))
            {
                SetHeader("apikey", apikey);
            }
        }

        public void SetHeader(string name, string value)
        {
            client.DefaultRequestHeaders.Remove(name);
            client.DefaultRequestHeaders.Add(name, value);
        }

        protected virtual string pathBuilder(string path, string version = "v1")
        {
            return string.Format("{0}/{1}", version, path);
        }

        private T get<T>(string path)
        {
            return DeserializeStream<T>(request(client, pathBuilder(path), HttpMethod.Get, null, noproxy, gzip, true));
        }

        private T post<T>(string path, object data)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            return DeserializeStream<T>(request(client, pathBuilder(path), HttpMethod.Post, content, noproxy, gzip, true));
        }

        /// <summary>
        /// A new API key for the user; null when the login is refused or the API can't be reached.
        /// </summary>
        public ApiAccess GetApiAccess(UserLogin login)
        {
            try
            {
                return post<ApiAccess>("Login/ApiAccess", login);
            }
            catch (Exception e)
            {
                log.Error(e);
                return null;
            }
        }

        public int GetUserId(string username, string password)
        {
            return post<int>("Login/UserId", new UserLogin { Username = username, Password = password });
        }

        public List<Arrangement> GetEventsByUser(DateTime from, DateTime to)
        {
            return get<List<Arrangement>>(string.Format("Events?from={0}&to={1}", convertDateTime(from), convertDateTime(to)));
        }

        public Timing.Data.Arrangement GetEvent(int id)
        {
            return get<Timing.Data.Arrangement>(string.Format("Events/{0}", id));
        }

        /// <summary>
        /// The passes at a station within the period; its ends go with milliseconds, as a caller
        /// resumes 1 ms after the last pass it had.
        /// </summary>
        public List<Pass> GetPass(int eventId, int stationId, DateTime from, DateTime to, bool gpio)
        {
            const string format = "yyyy-MM-ddTHH:mm:ss.fff";
            return get<List<Pass>>(string.Format("Events/{0}/Passes?station={1}&from={2}&to={3}&gpio={4}", eventId, stationId, from.ToString(format, CultureInfo.InvariantCulture), to.ToString(format, CultureInfo.InvariantCulture), gpio ? "true" : "false"));
        }

        /// <summary>
        /// The contestant with this chip in the event, or null
        /// </summary>
        public Deltaker GetContestantByChip(int eventId, string chip)
        {
            return get<Deltaker>(string.Format("Events/{0}/Contestants/Chip/{1}", eventId, Uri.EscapeDataString(chip)));
        }

        /// <summary>
        /// The contestant with this bib in the event, or null
        /// </summary>
        public Deltaker GetContestantByBib(int eventId, int bib)
        {
            return get<Deltaker>(string.Format("Events/{0}/Contestants/Bib/{1}", eventId, bib));
        }

        public bool PostContestantPhoto(byte[] data, string apikey, int eventId, int stationId, DateTime time, string name, long filesize, int userId, int deltakerUID)
        {
            return post<bool>("Photos/Contestant", new
            {
                Apikey = apikey,
                EventId = eventId,
                StationId = stationId,
                Time = time,
                Name = name,
                Filesize = filesize,
                UserId = userId,
                DeltakerUID = deltakerUID,
                Data = data
            });
        }
    }
}
