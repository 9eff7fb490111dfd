/*
 * A metre distance at a time for one EtappeDeltakerUID, with device and snapped map positions.
 */
using System;
using EQ;
using Common.Timing;

namespace Common.EQ
{
    public class TimePosition
    {
        public Decimal Meter { get; set; }
        public DateTime Time { get; set; }
        public Int32 EtappeDeltakerUID { get; set; }
        public DevicePosition Trans { get; set; }
        public MapPoint Snapped { get; set; }
        public override string ToString()
        {
            // Meter is rounded to two decimals with banker's rounding, so 12.345 shows as 12.34,
            // and the time is shown on a 24-hour clock.
            return string.Format("m={0}, t={1}", Math.Round(Meter, 2), Time.ToString("HH:mm:ss"));
        }
    }
}
