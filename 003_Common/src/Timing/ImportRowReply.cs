namespace Common.Timing
{
    using System.Linq;

    /// <summary>
    /// Helper class as serverreply from import
    /// </summary>
    public class ImportRowReply
    {

        /// <summary>
        /// Server reply with validation - not in use
        /// </summary>
        public string DBErrors
        {
            get;
            set;
        }

        /// <summary>
        /// Server reply with validation - not in use
        /// </summary>
        public string DBWarnings
        {
            get;
            set;
        }

        /// <summary>
        /// Server reply with validation - not in use
        /// </summary>
        public string DBMessages
        {
            get;
            set;
        }
    }
}
