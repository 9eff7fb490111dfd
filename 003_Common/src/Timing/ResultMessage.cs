namespace Common.Timing
{
    using System;
    using Common.Timing;

    /// <summary>
    /// DTO for store results while contestant passes station - not in use
    /// </summary>
    public class ResultMessage
    {
        /// <summary>
        /// Time of station pass
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// Id of <see cref="StationRole"/> on event
        /// </summary>
        public int StationRoleId { get; set; }

        /// <summary>
        /// Station BinaryKey - not in use
        /// </summary>
        public int RaceContestantId { get; set; }

        /// <summary>
        /// Lap number - not in use
        /// </summary>
        public int Lap { get; set; }

        /// <summary>
        /// Event id on event
        /// </summary>
        public int EventId { get; set; }

        /// <summary>
        /// Contest id on event
        /// </summary>
        public int ContestantId { get; set; }

        /// <summary>
        /// <see cref="Result"/> object for station pass
        /// </summary>
        public Communication.Tid Result { get; set; }
    }
}
