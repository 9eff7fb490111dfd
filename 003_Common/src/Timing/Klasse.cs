namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Class representing a relay class
    /// </summary>
    public class Klasse
    {

        /// <summary>
        /// Default constructor
        /// </summary>
        public Klasse()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="k">Class object to copy from</param>
        public Klasse(Klasse k)
        {
            UID = k.UID;
            Navn = k.Navn;
            Rangering = k.Rangering;
            VisTider = k.VisTider;
            Runder = k.Runder;
            AlderFom = k.AlderFom;
            AlderTom = k.AlderTom;
            Kjonn = k.Kjonn;
        }

        /// <summary>
        /// Name of the class
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Flag that determines if the class should be ranked
        /// </summary>
        public bool Rangering
        {
            get; set;
        }

        /// <summary>
        /// Number of rounds in the race
        /// </summary>
        public int Runder
        {
            get; set;
        }

        /// <summary>
        /// Unique id of the class
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Flag that determines if times are shown from the class
        /// </summary>
        public bool VisTider
        {
            get; set;
        }

        /// <summary>
        /// Minimum age allowed in the class
        /// </summary>
        public int AlderFom
        {
            get; set;
        }

        /// <summary>
        /// Maximum age allowed in the class
        /// </summary>
        public int AlderTom
        {
            get; set;
        }

        /// <summary>
        /// Gender allowed in the class
        /// </summary>
        public string Kjonn
        {
            get; set;
        }
    }
}
