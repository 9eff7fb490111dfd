namespace Common.Timing
{
    using System;

    /// <summary>
    /// Class representing a X pass at a single track
    /// </summary>
    public class Pass
    {
        /// <summary>
        /// Time of pass
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Station guid of station
        /// </summary>
        public int StationID { get; set; }

        /// <summary>
        /// Flag that determines if pass is by GPIO mat
        /// </summary>
        public bool GPIO { get; set; }
    }

    public class BiathlonPhoto
    {
        public string DeviceID { get; set; }
        public int Lane { get; set; }
        public DateTime Time { get; set; }
        /// <summary>
        /// OPEN; HIT; MISS, CANCEL
        /// </summary>
        public string HitStatus { get; set; }
        public string RealName { get; set; }
    }
}
