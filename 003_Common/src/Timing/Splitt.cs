/*
 * Holds distance, speed and pace for one split, both for the segment and in total, along with the
 * split time and its formatted text.
 */
namespace Common.Timing
{
    public class Splitt
    {
        public long Tid { get; set; }
        public decimal Km { get; set; }
        public decimal Hastighet { get; set; }
        public decimal Tempo { get; set; }
        public decimal TotalHastighet { get; set; }
        public decimal TotalTempo { get; set; }
        public string Formatert { get; set; }

        public Splitt() { }
        /// <summary>
        /// A null source leaves every value at zero or null.
        /// </summary>
        public Splitt(Splitt split)
        {
            if (split != null)
            {
                this.Hastighet = split.Hastighet;
                this.Km = split.Km;
                this.Tid = split.Tid;
                this.Tempo = split.Tempo;
                this.TotalHastighet = split.TotalHastighet;
                this.TotalTempo = split.TotalTempo;
                this.Formatert = split.Formatert;
            }

        }
    }
}
