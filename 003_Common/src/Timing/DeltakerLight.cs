/*
 * A small participant record: id, first and last name, club, team, and preformatted name and
 * club/team strings.
 */
namespace Common.Timing
{
    public class DeltakerLight
    {
        public string Fornavn { get; set; }
        public string Etternavn { get; set; }
        public string KlubbLagFormatert { get; set; }
        public string Lag { get; set; }
        public string Klubb { get; set; }
        public string NavnFormatert { get; set; }
        public int Id { get; set; }
    }
}
