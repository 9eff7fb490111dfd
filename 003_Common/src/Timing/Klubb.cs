namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Class representing a sports club
    /// </summary>
    public class Klubb
    {

        /// <summary>
        /// Unique id for the sports club
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Name of the sports club
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Sports abroad id of the sports club
        /// </summary>
        public int? SAID
        {
            get; set;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public Klubb()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public Klubb(Klubb k)
        {
            UID = k.UID;
            Navn = k.Navn;
            SAID = k.SAID;
        }
    }
}
