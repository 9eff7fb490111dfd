namespace Common.Timing
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class representing an event action
    /// </summary>
    [Serializable]
    public class EventAction
    {

        /// <summary>
        /// Type of event
        /// </summary>
        public DispatchType.type type { get; set; }

        /// <summary>
        /// Event id for the event
        /// </summary>
        public int ArrangementUID { get; set; }

        /// <summary>
        /// Stage id for the event
        /// </summary>
        public int EtappeUID { get; set; }

        /// <summary>
        /// Class id for the event
        /// </summary>
        public int KlasseUID { get; set; }

        /// <summary>
        /// Pool id for the event NOT USED
        /// </summary>
        public int PuljeUID { get; set; }

        /// <summary>
        /// Contest ids for the event
        /// </summary>
        public List<int> DeltakerUID { get; set; }

        /// <summary>
        /// Station id for the event
        /// </summary>
        public int StasjonUID { get; set; }

        /// <summary>
        /// Consolidated Result id for the event
        /// </summary>
        public int UtoverUID { get; set; }

        /// <summary>
        /// StageContest id for the event
        /// </summary>
        public int EtappeDeltakerUID { get; set; }

        /// <summary>
        /// StationSetup id for the event
        /// </summary>
        public int StasjonsOppsettUID { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public EventAction()
        {
            DeltakerUID = new List<int>();
        }
    }
}
