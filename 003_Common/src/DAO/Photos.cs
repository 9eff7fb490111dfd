/*
 * Looks up photos for a station at a Unix timestamp. It builds an absolute URI from a configured
 * base, using a built-in base when photos_connection is empty. It passes that URI to the inherited
 * _get helper and returns the helper's string result.
 */
using System;
using System.Configuration;

namespace Common.DAO
{
    public class Photos : Base
    {
        private readonly string baseUrl;
        private static Photos instance;

        public static Photos Instance
        {
            get
            {
                if (instance == null)
                    instance = new Photos(ConfigurationManager.AppSettings["photos_connection"]);
                return instance;
            }
        }

        public Photos(string connection)
        {
            baseUrl = !string.IsNullOrEmpty(connection) ? connection : "http://www.photos.example/Bilder/api";
        }

        public string GetPhotosByTimeAndStation(int unixTimestamp, int StationUID)
        {
            // Plain string concatenation: station 12 at time 1700000000 gives the base followed by
            // /Images?station=12&time=1700000000.
            var path = string.Format("/Images?station={0}&time={1}", StationUID, unixTimestamp);
            Uri uri = new Uri(baseUrl + path);

            return _get(uri);
        }
    }
}
