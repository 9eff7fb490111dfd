/*
 * Holds three integer counts, Klasse, Total and Kjonn, and has a copy constructor that copies all
 * three.
 */
namespace Common.Timing
{
    public class Trend
    {
        public Trend()
        {
        }

        public Trend(Trend t)
        {
            this.Klasse = t.Klasse;
            this.Total = t.Total;
            this.Kjonn = t.Kjonn;
        }

        public int Klasse { get; set; }
        public int Total { get; set; }
        public int Kjonn { get; set; }
    }
}
