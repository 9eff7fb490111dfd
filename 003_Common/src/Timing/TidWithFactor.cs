/*
 * Pairs a Communication.Tid with a SerieArrangement and has no logic of its own.
 */
namespace Common.Timing
{
    public class TidWithFactor
    {
        public Common.Timing.Communication.Tid tid { get; set; }
        public SerieArrangement sa { get; set; }
    }
}
