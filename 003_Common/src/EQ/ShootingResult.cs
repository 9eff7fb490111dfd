/*
 * Records one shooting of a contestant in a race, with its lane, time, TUID, shooting number,
 * device and disabled flag. Misses holds one flag per entry.
 */
using System;

namespace Common.EQ
{
    public class ShootingResult
    {
        public int EventId { get; set; }
        public int RaceContestantId { get; set; }
        public int ContestantId { get; set; }
        public DateTime Time { get; set; }
        public int Lane { get; set; }
        public ulong TUID { get; set; }
        /// <summary>
        /// The array length is not fixed here, and the value is null unless assigned.
        /// </summary>
        public bool[] Misses { get; set; }
        public int ShootingNumber { get; set; }
        public bool Disabled { get; set; }
        public int? StationId { get; set; }
        public bool? IsManual { get; set; }
        public string DeviceID { get; set; }
        public int RaceId { get; set; }
    }
}
