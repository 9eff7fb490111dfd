/*
 * Captures the server clock as local time, UTC, an ISO string and Unix milliseconds, along with
 * the zone offset. A copy can fold a measured request offset into each of these values.
 */
using Common.Timing;
using System;
using System.Globalization;

namespace Common.Timing
{
    public class ServerTime
    {
        public TimeSpan TimeZone { get; set; }

        public string ISOTime { get; set; }

        public DateTime Time { get; set; }

        public DateTime UTC { get; set; }

        public Int64 UTCUnix { get; set; }

        public Int64 RequestOffsetMs { get; set; }

        public string Version { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Local and UTC are read in two separate calls, so they may differ by a few ticks. UTCUnix
        /// counts milliseconds since 1970-01-01.
        /// </summary>
        public ServerTime()
        {
            this.TimeZone = System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);

            DateTime local = DateTime.Now;
            DateTime utc = DateTime.UtcNow;

            this.ISOTime =
                local.ToString("O", CultureInfo.InvariantCulture)
                .Replace(' ', '+');
            this.Time = local;
            this.UTC = utc;
            this.UTCUnix = (Int64)utc.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds;
        }

        /// <summary>
        /// With addoffset, every time moves forward by RequestOffsetMs and the offset resets to 0,
        /// so copying the result again does not shift it twice: an offset of 250 adds 250 to
        /// UTCUnix. Without it, the times are copied and the offset kept. ISOTime is parsed again
        /// with the current culture.
        /// </summary>
        public ServerTime(ServerTime t, bool addoffset = true)
        {
            this.TimeZone = t.TimeZone;
            this.ISOTime = DateTime.Parse(t.ISOTime).AddMilliseconds(addoffset ? t.RequestOffsetMs : 0).ToString("O").Replace(' ', '+');
            this.Time = t.Time.AddMilliseconds(addoffset ? t.RequestOffsetMs : 0);
            this.UTC = t.UTC.AddMilliseconds(addoffset ? t.RequestOffsetMs : 0);
            this.UTCUnix = t.UTCUnix + (addoffset ? t.RequestOffsetMs : 0);
            this.RequestOffsetMs = addoffset ? 0 : t.RequestOffsetMs;

        }
    }
}
