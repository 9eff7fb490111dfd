/*
 * Records one passing of a contestant at a station in an event, with time, antenna, TUID, priority
 * and flags. TransactionTime and NotActiveReason are optional and may be null.
 */
using System;

namespace Common.EQ
{
    public class ContestantTime
    {
        public int ContestantId { get; set; }
        public int EventId { get; set; }
        public int StationId { get; set; }
        public DateTime Time { get; set; }
        public string Freetext { get; set; }
        public int AntennaID { get; set; }
        public bool ImmediateTime { get; set; }
        public ulong TUID { get; set; }
        public bool Chiptest { get; set; }
        public int Priority { get; set; }
        public TimeSpan? TransactionTime { get; set; }
        public string NotActiveReason { get; set; }
    }
}
