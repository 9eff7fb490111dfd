/*
 * Holds a UID, a name and a code.
 */
namespace Common.Timing
{
    public class Disiplin
    {
        public int UID { get; set; }
        public string Navn { get; set; }
        public string Kode { get; set; }
    }
}
