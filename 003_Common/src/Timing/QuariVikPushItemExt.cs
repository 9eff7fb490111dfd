namespace Common.Timing
{
    using EQ;

    /// <summary>
    /// Class for entry in Queue to be pushed by QuariVik in pusher format
    /// </summary>
    public class QuariVikPushItemExt
    {
        /// <summary>
        /// Speed value in kph
        /// </summary>
        public decimal s { get; set; }

        /// <summary>
        /// UID of entry
        /// </summary>
        public int u { get; set; }

        /// <summary>
        /// Mountain time from start as milliseconds
        /// </summary>
        public int m { get; set; }

        /// <summary>
        /// Equipment id
        /// </summary>
        public int e { get; set; }

        /// <summary>
        /// Type of entry
        /// </summary>
        public char a { get; set; }

        /// <summary>
        /// Race id
        /// </summary>
        public int d { get; set; }

        /// <summary>
        /// Position of equipment
        /// </summary>
        public GpsPoint g { get; set; }
    }
}
