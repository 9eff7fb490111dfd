/*
 * Describes a country by name, by several code systems and by optional coordinates, with
 * constructors for building one from codes or copying another.
 */
using System;

namespace Common.Timing
{
    public class Land
    {
        public Int32 UID { get; set; }
        public String Navn { get; set; }
        public String ISO2 { get; set; }
        public String ISO3 { get; set; }
        public String Fifa { get; set; }
        public String IOC { get; set; }
        public decimal? Longitude { get; set; }
        public decimal? Latitude { get; set; }

        /// <summary>
        /// A call that passes an integer first lands here; one that starts with a string goes to
        /// the next constructor, which leaves UID at 0.
        /// </summary>
        public Land(Int32 uid = 0, String navn = "", String iso2 = "", String iso3 = "", String fifa = "", String ioc = "")
        {
            this.UID = uid;
            this.Navn = navn;
            this.ISO2 = iso2;
            this.ISO3 = iso3;
            this.Fifa = fifa;
            this.IOC = ioc;
        }

        public Land(String navn = "", String iso2 = "", String iso3 = "", String fifa = "", String ioc = "")
        {
            this.Navn = navn;
            this.ISO2 = iso2;
            this.ISO3 = iso3;
            this.Fifa = fifa;
            this.IOC = ioc;
        }

        public Land() { }

        /// <summary>
        /// Copies every property, including the coordinates that the other constructors leave null;
        /// l must not be null.
        /// </summary>
        public Land(Land l)
        {
            this.UID = l.UID;
            this.Navn = l.Navn;
            this.ISO2 = l.ISO2;
            this.ISO3 = l.ISO3;
            this.IOC = l.IOC;
            this.Fifa = l.Fifa;
            this.Longitude = l.Longitude;
            this.Latitude = l.Latitude;
        }
    }
}
