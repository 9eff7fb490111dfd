namespace Common.Timing
{
    using Common.Timing;
    using EQ.Data;

    /// <summary>
    /// Class representing a sport
    /// </summary>
    public class Gren
    {
        /// <summary>
        /// Unique id for the sport
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Name of the sport
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Code of the sport. <value>Int</value>
        /// </summary>
        public string Kode
        {
            get; set;
        }

        /// <summary>
        /// Speed of the sport
        /// </summary>
        public decimal Hastighet
        {
            get; set;
        }

        /// <summary>
        /// Parent of the sport
        /// </summary>
        public EQ.Data.SportParent Parent
        {
            get; set;
        }
    }
}
