/*
 * Holds basic athlete data with a consent flag and a list of results. The copy constructor makes a
 * new list that holds the same UtoverResultat objects, and RemovePrivateData clears the birth
 * data.
 */
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class UtoverBaseInfo
    {
        public int UID { get; set; }
        public string Fornavn { get; set; }
        public string Etternavn { get; set; }
        public DateTime Fodt { get; set; }
        public int FodtAar { get; set; }
        public bool Consent { get; set; }

        public List<UtoverResultat> Resultater { get; set; }

        public UtoverBaseInfo()
        {
            this.Resultater = new List<UtoverResultat>();
        }

        public UtoverBaseInfo(UtoverBaseInfo other)
        {
            this.UID = other.UID;
            this.Fornavn = other.Fornavn;
            this.Etternavn = other.Etternavn;
            this.Fodt = other.Fodt;
            this.FodtAar = other.FodtAar;
            this.Consent = other.Consent;
            // other.Resultater must be non-null, because the list constructor needs a source.
            this.Resultater = new List<UtoverResultat>(other.Resultater);
        }

        /// <summary>
        /// Sets Fodt to DateTime.MinValue and FodtAar to 0, and leaves names, consent and results
        /// untouched.
        /// </summary>
        public void RemovePrivateData()
        {
            this.Fodt = DateTime.MinValue;
            this.FodtAar = 0;
        }
    }
}
