namespace Common.Timing
{

    /// <summary>
    /// Class representing a TeamContest
    /// </summary>
    public class LagKonkurranse
    {
        public int UID
        {
            get; set;
        }

        public string Navn
        {
            get; set;
        }
    }
}
