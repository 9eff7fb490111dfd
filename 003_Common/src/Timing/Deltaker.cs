/*
 * A contestant of an event: its id, bib and name and club as the results API gives them.
 */
namespace Common.Timing
{
    public class Deltaker
    {
        public int UID { get; set; }
        public int Startnummer { get; set; }
        public string Fornavn { get; set; }
        public string Etternavn { get; set; }
        public string Klubb { get; set; }
    }
}
