namespace Common.Timing
{

    /// <summary>
    /// Class for dispatching events between clients connected to socket servers
    /// </summary>
    public class DispatchType
    {

        /// <summary>
        /// Event types
        /// </summary>
        public enum type
        {
            ARRANGEMENT = 1,
            ETAPPE,
            STASJON,
            KLASSE,
            DELTAKER,
            ETAPPEDELTAKER,
            UTOVER,
            STASJONSOPPSETT,
            PULJE,
            NIVAA,
            ENHET,
            PENALTY,
            RESCOREDELTAKER,
            RESCOREEVENT,
            RELOADEVENT,
            AKTIVARRANGEMENTCHANGED,
            RAWDATA,
        }
    }
}
