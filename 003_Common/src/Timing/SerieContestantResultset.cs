namespace Common.Timing
{

    /// <summary>
    /// Class representing a specialized resultset for overall serie results
    /// </summary>
    public class SerieContestantResultset : Resultset
    {
    }
}
