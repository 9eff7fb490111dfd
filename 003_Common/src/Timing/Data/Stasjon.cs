namespace Common.Timing.Data
{
    /// <summary>
    /// A timing station of an event
    /// </summary>
    public class Stasjon
    {
        public int UID { get; set; }
        public string Navn { get; set; }
    }
}
