/*
 * Carries a single integer UID.
 */
namespace Common.EQ
{
    public class HeatDoneMessage
    {        
        public int UID { get; set; }
    }
}
