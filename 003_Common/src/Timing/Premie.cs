namespace Common.Timing
{

    /// <summary>
    /// Class representing a price for a race
    /// </summary>
    public class Premie
    {

        /// <summary>
        /// Description of the price
        /// </summary>
        public string Tekst
        {
            get; set;
        }

        /// <summary>
        /// Order of the price
        /// </summary>
        public int Nummer
        {
            get; set;
        }

        /// <summary>
        /// Gender binding of the price
        /// </summary>
        public string Kjonn
        {
            get; set;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Premie()
        {

        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="p">Price object to copy from</param>
        public Premie(Premie p)
        {
            Tekst = p.Tekst;
            Nummer = p.Nummer;
            Kjonn = p.Kjonn;
        }
    }
}
