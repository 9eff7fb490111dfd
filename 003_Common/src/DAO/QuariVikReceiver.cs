/*
 * Submits single GPS readings to a receiver service as GET requests whose query string carries
 * every field. The shared instance uses the eqtreciever_connection setting. AddGpsPosition formats
 * times and decimals in invariant culture and returns the response stream from requestException.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net.Http;

using log4net;

using Newtonsoft.Json;

namespace Common.DAO
{
    public class QuariVikReceiver : Base
    {
        private static QuariVikReceiver instance;

        public static QuariVikReceiver Instance
        {
            get
            {
                if (instance == null)
                    instance = new QuariVikReceiver(Config.GetAppSetting("eqtreciever_connection", "http://app002.svc.example:9982"));
                return instance;
            }
        }

        private readonly HttpClient client;

        public QuariVikReceiver(string url)
        {
            // A default handler, so unlike the other tracking client, no connection cap or
            // decompression setting is applied here.
            var messageHandler = new HttpClientHandler();

            this.client = new HttpClient(messageHandler)
            {
                BaseAddress = new Uri(url + "/"),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
        }
        public Stream AddGpsPosition(string deviceId, DateTime timestamp,decimal latitude, decimal longitude,
            int contestantId = 0, decimal power = 0, decimal accuracy = 0, decimal bearing = 0, decimal altitude = 0, decimal speed = 0)
        {
            // Milliseconds since the Unix epoch, with any fraction cut off by the cast. For
            // example, 1.5 ms after the epoch gives 1. DateTime.Kind is not consulted, so the
            // clock value is treated as if it were UTC.
            var epoch = (long)(timestamp - new DateTime(1970, 1, 1)).TotalMilliseconds;
            // deviceId is inserted unescaped. Optional measurements default to 0 and are still
            // sent. The timestamp goes both as millisecond-precision text and as the epoch number.
            var path = $"Add?timestamp={timestamp.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)}&utctime={epoch}&device={deviceId}&lat={decimalToString(latitude)}&lon={decimalToString(longitude)}&contestantid={contestantId}&power={decimalToString(power)}&accuracy={decimalToString(accuracy)}&bearing={decimalToString(bearing)}&altitude={decimalToString(altitude)}&speed={decimalToString(speed)}";
            return requestException(client, path, HttpMethod.Get, null);
        }

        private string decimalToString(decimal value)
        {
            // Invariant culture keeps a dot as the decimal separator, so 59.91 stays 59.91 instead
            // of becoming 59,91 under a comma culture.
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

}
