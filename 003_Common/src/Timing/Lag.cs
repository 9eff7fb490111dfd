namespace Common.Timing
{
    using Common.Timing;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Class representing a TeamBase
    /// </summary>
    public class Lag
    {

        /// <summary>
        /// Unique id for the TeamBase
        /// </summary>
        public int UID
        {
            get; set;
        }

        /// <summary>
        /// Name for the TeamBase
        /// </summary>
        public string Navn
        {
            get; set;
        }

        /// <summary>
        /// Short name for the TeamBase
        /// </summary>
        public string Kortnavn
        {
            get; set;
        }

        /// <summary>
        /// Contact for the TeamBase
        /// </summary>
        public string Leder
        {
            get; set;
        }

        /// <summary>
        /// Participants in the TeamBase
        /// </summary>
        public List<Deltaker> Deltakere { get; set; } = new List<Deltaker>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public Lag()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="l">TeamBase to copy from</param>
        public Lag(Lag l)
        {
            UID = l.UID;
            Navn = l.Navn;
            Kortnavn = l.Kortnavn;
            Leder = l.Leder;
            Deltakere = l.Deltakere;
        }

        /// <summary>
        /// Construct TeamBase from list of participants
        /// </summary>
        /// <param name="list">List of participants</param>
        public Lag(List<Deltaker> list)
        {
            Deltakere = list;
            UID = list.FirstOrDefault().Lag.UID;
            Navn = list.FirstOrDefault().Lag.Navn;
        }
    }
}
