/*
 * Wraps one status endpoint of a statistics service. A shared instance, created on first access
 * from the "systemstatistics_connection" setting, holds an HttpClient with a 30-second timeout.
 * GetServerStatus builds a date-range query and sends it through the inherited request helper,
 * returning the response stream.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;

namespace Common.DAO
{
    public class SystemStatistics : Base
    {
        private static SystemStatistics instance;
        public static SystemStatistics Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SystemStatistics(Config.GetAppSetting<string>("systemstatistics_connection", "http://app002.services.example:9060/Api"));
                }
                return instance;
            }
        }
        private readonly HttpClient client;

        public SystemStatistics(string connection)
        {
            // A slash is appended so that a relative path like "status" resolves beneath the
            // configured path instead of replacing its last segment.
            client = new HttpClient() { BaseAddress = new Uri(connection + "/"), Timeout = new TimeSpan(0, 0, 0, 30) };
        }

        public Stream GetServerStatus(DateTime? from = null, DateTime? to = null)
        {
            // A missing bound widens to DateTime.MinValue or DateTime.MaxValue, and both bounds
            // are formatted with the invariant culture and a literal T separator.
            var path = string.Format("status?from={0}&to={1}",
                (from ?? DateTime.MinValue).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                (to ?? DateTime.MaxValue).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
            return request(client, path, HttpMethod.Get);
        }
    }
}
