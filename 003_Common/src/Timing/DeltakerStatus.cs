/*
 * A named status with a UID, a visibility flag and an optional Betalt timestamp.
 */
using System;

namespace Common.Timing
{
    public class DeltakerStatus
    {
        public string Navn { get; set; }
        public bool Visible { get; set; }
        public DateTime? Betalt { get; set; }
        public int UID { get; set; }
    }
}
