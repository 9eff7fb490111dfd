/*
 * A device ID with its trusted flag and the time it was last used.
 */
using System;

namespace Common.EQ
{
    [Serializable]
    public class TrustedLoginDevice
    {
        public string DeviceID { get; set; }
        public bool Trusted { get; set; }
        public DateTime LastUsed { get; set; }
    }
}
