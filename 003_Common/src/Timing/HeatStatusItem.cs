namespace Common.Timing
{

    /// <summary>
    /// Class representing the status of a heat
    /// </summary>
    public class HeatStatusItem
    {
        public int RaceId
        {
            get; set;
        }
        public int ClassId
        {
            get; set;
        }
        public bool Finished
        {
            get; set;
        }
        public bool Started
        {
            get; set;
        }
    }
}
