namespace Common.Timing
{
    using System;

    /// <summary>
    /// Class representing a signup for <see cref="Person"/> to an <see cref="Event"/> - deprecated
    /// </summary>
    public class Pamelding
    {

        /// <summary>
        /// SignupLocation name
        /// </summary>
        public string ProfilNavn
        {
            get; set;
        }

        /// <summary>
        /// Flag that determines if SignupLocation is active
        /// </summary>
        public bool Aktiv
        {
            get; set;
        }

        /// <summary>
        /// Link to external signup system
        /// </summary>
        public string EksternLink
        {
            get; set;
        }

        /// <summary>
        /// Date time for signup open
        /// </summary>
        public DateTime? Fra
        {
            get; set;
        }

        /// <summary>
        /// Date time for signup closed
        /// </summary>
        public DateTime? Til
        {
            get; set;
        }

        /// <summary>
        /// Date time that must be held for early-bird tickets
        /// </summary>
        public DateTime? OrdinarTil
        {
            get; set;
        }

        /// <summary>
        /// Date time for deregistration
        /// </summary>
        public DateTime? Avmelding
        {
            get; set;
        }

        /// <summary>
        /// If signup should be cancelled
        /// </summary>
        public bool Cancelled
        {
            get; set;
        }

        /// <summary>
        /// Link to external profile
        /// </summary>
        public string LinkedAddress
        {
            get; set;
        }
    }
}
