/*
 * Holds an event: name, dates, time zone, sort order, federation, chain ids, publish flag, and
 * club and name formats. It can be copied from another Arrangement or from a Data.Arrangement.
 * navnFormat is private and only reachable through setNavnFormat and getNavnFormat.
 */
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class Arrangement
    {
        private string navnFormat;

        public Arrangement()
        {
        }

        /// <summary>
        /// Copies only eight properties. navnFormat and Kjede stay null, Publiseres stays false,
        /// and Forbund keeps its fresh default instance.
        /// </summary>
        public Arrangement(Arrangement a)
        {
            UID = a.UID;
            Navn = a.Navn;
            Dato = a.Dato;
            Aktiv = a.Aktiv;
            TidsSone = a.TidsSone;
            Sortering = a.Sortering;
            KlubbFormat = a.KlubbFormat;
            ForsteStart = a.ForsteStart;
        }

        /// <summary>
        /// Besides the fields the other copy constructor takes, this also copies navnFormat,
        /// Forbund, Kjede and Publiseres. Kjede is the same list object as the source's, so changes
        /// to one show in the other.
        /// </summary>
        public Arrangement(Data.Arrangement @event)
        {
            UID = @event.UID;
            Navn = @event.Navn;
            Dato = @event.Dato;
            Aktiv = @event.Aktiv;
            TidsSone = @event.TidsSone;
            Sortering = @event.Sortering;
            KlubbFormat = @event.KlubbFormat;
            ForsteStart = @event.ForsteStart;
            navnFormat = @event.navnFormat;
            Forbund = @event.Forbund;
            Kjede = @event.Kjede;
            Publiseres = @event.Publiseres;
        }

        public int UID { get; set; }
        public string Navn { get; set; }
        public DateTime Aktiv { get; set; }
        public string TidsSone { get; set; }
        /// <summary>
        /// The initializer means Forbund is never null after the parameterless constructor.
        /// </summary>
        public Forbund Forbund { get; set; } = new Forbund();
        public DateTime Dato { get; set; }
        public DateTime ForsteStart { get; set; }
        public int Sortering { get; set; }
        public bool Publiseres { get; set; }
        public List<int> Kjede { get; set; }

        public string KlubbFormat { get; set; }

        public void setKlubbFormat(string format)
        {
            KlubbFormat = format;
        }

        public string getKlubbFormat()
        {
            return KlubbFormat;
        }

        public void setNavnFormat(string format)
        {
            navnFormat = format;
        }

        public string getNavnFormat()
        {
            return navnFormat;
        }
    }
}
