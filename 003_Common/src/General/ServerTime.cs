/*
 * Carries the server's time zone offset and its current time as ISO, local, UTC and Unix values.
 */
using System;

namespace Common.General
{
    [Serializable]
    public class ServerTime
    {
        public TimeSpan TimeZone { get; set; }
        public string ISOTime { get; set; }
        public string Time { get; set; }
        public string UTC { get; set; }
        public long UTCUnix { get; set; }
    }
}
