/*
 * Fetches total results for an event and race from a ranking service and turns the JSON reply into
 * a Resultset. Total builds the path; getResultSet sends it with the inherited asyncGetResponse
 * GET helper, waits on the task and deserializes the stream. The shared instance reads its address
 * from the "rankingEngineBaseUrl" setting and falls back to the default when the key is missing or
 * cannot be converted.
 */
using System;
using System.IO;
using System.Net.Http;
using Common.Timing;
using Newtonsoft.Json;

namespace Common.DAO.V2
{
    public class RankingEngine : Base
    {

        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(RankingEngine));

        private readonly Uri baseAddress;
        private readonly HttpClient client;

        private static RankingEngine instance;
        public static RankingEngine Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RankingEngine(GetAppSetting<string>("rankingEngineBaseUrl", "http://192.168.70.1:8001/"));
                }
                return instance;
            }
        }

        public RankingEngine(string connection)
        {
            baseAddress = new Uri(connection);
            // After 60 seconds the request is cancelled; the resulting exception is caught and
            // logged in getResultSet.
            client = new HttpClient() { BaseAddress = baseAddress, Timeout = new TimeSpan(0, 0, 60 ) };
        }

        public Common.Timing.Resultset Total(int eventId, int raceId, int station = 0, int round = 1, int startat = 1, int count = 50, bool passes = false, bool allpasses = false)
        {
            // passes is sent as 1 or 0, while allpasses goes through bool.ToString and arrives as
            // True or False.
            var path = $"/Api/Result/Total/{eventId}/{raceId}?station={station}&round={round}&start={startat}&count={count}&passes={( passes ? "1" : "0" )}&allpasses={allpasses}";
            return getResultSet(path);
        }

        private Common.Timing.Resultset getResultSet( string path)
        {
            // Because the method starts from an empty Resultset, a non-success status (which
            // asyncGetResponse turns into an exception), a timeout or unreadable JSON is logged
            // and this empty set is returned.
            var result = new Common.Timing.Resultset();
            try
            {
                var response = asyncGetResponse(client, path);
                var ser = new JsonSerializer();
                // For Better performance, Added using statements, See http://www.newtonsoft.com/json/help/html/Performance.htm
                using (var sr = new StreamReader(response.Result))
                using (var jsonTextReader = new JsonTextReader(sr))
                    result = ser.Deserialize<Common.Timing.Resultset>(jsonTextReader);
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            return result;
        }
    }
}
