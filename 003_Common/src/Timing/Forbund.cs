namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Class representing a federation
    /// </summary>
    public class Forbund
    {
        /// <summary>
        /// Unique id for the federation
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Name of the federation
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Country for the federation
        /// </summary>
        public Land Land
        {
            get; set;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Forbund()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="f">Federation to copy from</param>
        public Forbund(Forbund f)
        {
            UID = f.UID;
            Navn = f.Navn;
            Land = f.Land;
        }
    }
}
