/*
 * One queue's item count, with a warning limit defaulting to 1000 and an optional alert flag.
 */
namespace Common.EQ
{
    public class QueueStatus
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public int WarningLimit { get; set; } = 1000;
        public bool? Alert { get; set; }
    }
}
