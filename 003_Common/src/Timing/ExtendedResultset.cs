namespace Common.Timing
{

    /// <summary>
    /// Class representing a extended resultset returned for serie overall results
    /// </summary>
    public class ExtendedResultset : Resultset
    {
    }
}
