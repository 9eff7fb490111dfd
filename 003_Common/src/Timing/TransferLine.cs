using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Timing
{
    /// <summary>
    /// A line for transfering contestants to and from the responsible races in an event 
    /// </summary>
    public class TransferLine
    {
        /// <summary>
        /// The internal UID for contestants (databaseUID, first field in a CSV file)
        /// </summary>
        public int DeltakerUID { get; set; }

        /// <summary>
        /// The internal UID for the race that generated the transfer (databaseUID, second field in a CSV file).
        /// This was a RaceUID from a LapRace earlier.
        /// </summary>
        public int RaceUID { get; set; }

        /// <summary>
        /// The internal UID for the group the contestant runs in (databaseUID, third field in a CSV file)
        /// </summary>
        public int GroupUID { get; set; }

        /// <summary>
        /// The start time of the contestant relative to the start time of the race
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// The setting for sorting a contestant when calculating result list, qualification or similar
        /// </summary>
        public int SortOrder { get; set; }

        /// <summary>
        /// Indicates if a contestant with the same UIDs already connected to a race
        /// </summary>
        public bool AlreadyExists { get; set; }

        public int? LLSource { get; set; }
        public int? Bib { get; set; }
    }

    /// <summary>
    /// Wrapper for transfer result
    /// </summary>
    public class TransferResult
    {
        public List<TransferLine> Transfers { get; set; } = new List<TransferLine>();
        public List<int> RaceContestantUIDSToRemove { get; set; } = new List<int>();

        /// <summary>
        /// UID for EventRace
        /// </summary>
        public int EventUID { get; set; }

        public void Merge(TransferResult tr)
        {
            this.Transfers.AddRange(tr.Transfers);
            this.RaceContestantUIDSToRemove.AddRange(tr.RaceContestantUIDSToRemove);
        }
    }
}
