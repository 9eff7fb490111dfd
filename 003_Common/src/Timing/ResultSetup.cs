namespace Common.Timing
{
    using System.Collections.Generic;
    using Common.Timing;

    /// <summary>
    /// Delegate for setting up resultview
    /// </summary>
    public class ResultSetup
    {

        /// <summary>
        /// Link to url to second screen foto result view - not in use
        /// </summary>
        public string FotoLink
        {
            get; set;
        }

        /// <summary>
        /// Link to url to second screen video result view - not in use
        /// </summary>
        public string VideoLink
        {
            get; set;
        }

        /// <summary>
        /// If result point should link to trackers
        /// </summary>
        public List<Tracker> WebTrackers
        {
            get; set;
        }

        /// <summary>
        /// Flag for generating diploma at request in result
        /// </summary>
        public bool Diploma { get; set; }

        /// <summary>
        /// Flag for showing total lists for relay contests
        /// </summary>
        public bool? TotalLists { get; set; }

        /// <summary>
        /// Flag for showing linked result on tracker map
        /// </summary>
        public bool? Tracking { get; set; }

        /// <summary>
        /// Flag for showing time and splitlayout in result
        /// </summary>
        public bool? SplitView { get; set; }

        /// <summary>
        /// <see cref="ResultFields"/> object representing which result fields to show
        /// </summary>
        public ResultFields Fields { get; set; } = new ResultFields();
    }
}
