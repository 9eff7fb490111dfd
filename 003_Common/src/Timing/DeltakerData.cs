/*
 * Holds a single key and value pair of strings.
 */
namespace Common.Timing
{
    public class DeltakerData
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
