namespace Common.Timing
{

    /// <summary>
    /// Class for setting up event
    /// </summary>
    public class EventSetup
    {
    }
}
