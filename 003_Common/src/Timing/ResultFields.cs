namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Delegate for setting up result fields for a result view
    /// </summary>
    public class ResultFields
    {

        /// <summary>
        /// Flag for showing chipnumbers in result set
        /// </summary>
        public bool Chipnumbers { get; set; }

        /// <summary>
        /// Flag for showing trend in result set
        /// </summary>
        public bool Trend { get; set; }

        /// <summary>
        /// Flag for showing time in result set
        /// </summary>
        public bool Time { get; set; }

        /// <summary>
        /// Flag for showing group in result set
        /// </summary>
        public bool Group { get; set; }

        /// <summary>
        /// Flag for showing points in result set
        /// </summary>
        public bool Points { get; set; }

        /// <summary>
        /// Flag for showing club in result set
        /// </summary>
        public bool Club { get; set; }

        /// <summary>
        /// Flag for showing splits in result set
        /// </summary>
        public bool Split { get; set; }

        /// <summary>
        /// Flag for showing distance in result set
        /// </summary>
        public bool Distance { get; set; }

        /// <summary>
        /// Flag for showing other participated contest in serie contest
        /// </summary>
        public bool Participated { get; set; }

        /// <summary>
        /// Flag for if result will display total time or last leg time in serie
        /// </summary>
        public bool CompleteTime { get; set; }
    }
}
