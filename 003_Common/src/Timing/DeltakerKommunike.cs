/*
 * Pairs a text with a long numeric value.
 */
namespace Common.Timing
{
    public class DeltakerKommunike
    {
        public string Text { get; set; }
        public long Value { get; set; }
    }
}
