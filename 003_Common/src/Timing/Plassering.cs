/*
 * Holds placings overall, in class and by gender, plus the same three for the current split.
 */
using Common.Timing.Communication;

namespace Common.Timing
{
    public class Plassering
    {
        public int Total { get; set; }
        public int Klasse { get; set; }
        public int Kjonn { get; set; }

        public int SplittTotal { get; set; }
        public int SplittKlasse { get; set; }
        public int SplittKjonn { get; set; }

        public Plassering()
        {
        }

        /// <summary>
        /// Unlike the null-checking copy constructors elsewhere here, this one needs p to be
        /// non-null.
        /// </summary>
        public Plassering(Plassering p)
        {
            this.Total = p.Total;
            this.Klasse = p.Klasse;
            this.Kjonn = p.Kjonn;
            this.SplittTotal = p.SplittTotal;
            this.SplittKlasse = p.SplittKlasse;
            this.SplittKjonn = p.SplittKjonn;
        }
    }
}
