namespace Common.Timing
{
    using System;

    /// <summary>
    /// Class representing a external login
    /// </summary>
    [Serializable]
    public class ExternalLogin
    {

        /// <summary>
        /// Profile picture of the external login in base64 encoded format
        /// </summary>
        public string ProfilePicture;

        /// <summary>
        /// Type of external login. <value>Facebook</value>
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// Unique id for the external login
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Caption to be displayed for the external login
        /// </summary>
        public string Caption { get; set; }
    }
}
