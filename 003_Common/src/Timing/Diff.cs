/*
 * Holds time differences against the overall field, the class and the gender (kjønn), each as a
 * raw long, a formatted string and a round count (Runde). It also holds split values and a
 * MerkeTid with its formatted form. A copy constructor can clone another instance.
 */
namespace Common.Timing
{
    public class Diff
    {
        /// <summary>
        /// new Diff() binds here rather than to the optional-parameter overload, because overload
        /// resolution prefers a candidate that omits no optional arguments.
        /// </summary>
        public Diff()
        {
        }

        /// <summary>
        /// Copies every field from data. A null argument leaves all fields at their defaults, the
        /// same as the parameterless constructor.
        /// </summary>
        public Diff(Diff data = null)
        {
            if (data != null)
            {
                Kjonn = data.Kjonn;
                KjonnFormatert = data.KjonnFormatert;
                KjonnRunde = data.KjonnRunde;
                Klasse = data.Klasse;
                KlasseFormatert = data.KlasseFormatert;
                KlasseRunde = data.KlasseRunde;
                MerkeTid = data.MerkeTid;
                MerkeTidFormatert = data.MerkeTidFormatert;
                SplittTotal = data.SplittTotal;
                SplittKjonn = data.SplittKjonn;
                SplittKlasse = data.SplittKlasse;
                Total = data.Total;
                TotalFormatert = data.TotalFormatert;
                TotalRunde = data.TotalRunde;
            }
        }

        public long Total { get; set; }
        public long Klasse { get; set; }
        public long Kjonn { get; set; }
        public string TotalFormatert { get; set; }
        public string KlasseFormatert { get; set; }
        public string KjonnFormatert { get; set; }
        public int TotalRunde { get; set; }
        public int KjonnRunde { get; set; }
        public int KlasseRunde { get; set; }
        public long SplittTotal { get; set; }
        public long SplittKlasse { get; set; }
        public long SplittKjonn { get; set; }
        public long MerkeTid { get; set; }
        public string MerkeTidFormatert { get; set; }
    }
}
