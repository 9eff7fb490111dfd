/*
 * Records usage counts (total, female and male) over a time span, grouped by race UID under one
 * event UID. Add appends a line to the list for a race and creates that list on first use.
 */
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class UsageStatisticsLine
    {
        public enum UsageStatisticsType { ALL, WEEK, MONTH, YEAR, TODAY }

        /// <summary>
        /// Newtonsoft.Json writes this as the enum name, such as "WEEK", rather than its number.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public UsageStatisticsType Type { get; set; }
        public int Total { get; set; }
        public int Female { get; set; }
        public int Male { get; set; }
        public DateTime From { get; set; }
        public TimeSpan Length { get; set; }
        public DateTime To { get; set; }
    }

    public class UsageStatistics
    {
        public int EventUID { get; set; } // Race or Event

        // One EventRace (darwin) can have several LapRaces (EQ) open at the same time per day
        public Dictionary<int, List<UsageStatisticsLine>> Lines { get; set; } = new Dictionary<int, List<UsageStatisticsLine>>();
        public bool Filled { get; set; }

        public void Add(int raceuid, UsageStatisticsLine newLine)
        {
            List<UsageStatisticsLine> l = null;
            // When the key is missing, TryGetValue leaves l null, which triggers creating and
            // registering a new list below.
            this.Lines.TryGetValue(raceuid, out l);
            if (l == null)
            {
                l = new List<UsageStatisticsLine>();
                this.Lines.Add(raceuid, l);
            }
            l.Add(newLine);
        }
    }
}
