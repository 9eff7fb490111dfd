/*
 * Pairs an integer UID with a name, with no behaviour.
 */
namespace Common.Timing
{
    
    public class Partner
    {
        public int UID { get; set; }
        public string Navn { get; set; }
    }
}
