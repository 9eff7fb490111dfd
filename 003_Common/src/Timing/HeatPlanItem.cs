namespace Common.Timing
{
    using Common.Timing;

    /// <summary>
    /// Class representing a heat planning item
    /// </summary>
    public class HeatPlanItem
    {

        /// <summary>
        /// Not used - pool id
        /// </summary>
        public int Id
        {
            get; set;
        }

        /// <summary>
        /// Id of the heat contest
        /// </summary>
        public int RaceId
        {
            get; set;
        }

        /// <summary>
        /// Order of the heat
        /// </summary>
        public int Order
        {
            get; set;
        }

        /// <summary>
        /// Flag that determines if the heat is finished
        /// </summary>
        public bool Finished
        {
            get; set;
        }

        /// <summary>
        /// Flag that determines if the heat is started
        /// </summary>
        public bool Started
        {
            get; set;
        }

        /// <summary>
        /// Bike number
        /// </summary>
        public int? BmxNumber
        {
            get; set;
        }

        /// <summary>
        /// Class id for the contest in heat
        /// </summary>
        public int ClassId
        {
            get; set;
        }
    }
}
