/*
 * Describes a start wave within a stage: its name, the number of rounds, the start times and flags
 * for gross timing and leading.
 */
using System;

namespace Common.Timing
{
    public class Pulje
    {
        public string WaveStartTidFormatert { get; set; }
        public Boolean BruttoTid { get; set; }
        public Int32 EtappeUID { get; set; }
        public Boolean Leading { get; set; }
        public String Navn { get; set; }
        public Int32 Runder { get; set; }
        public DateTime? StartTid { get; set; }
        public Int32 UID { get; set; }
        public DateTime? WaveStartTid { get; set; }

        public Pulje()
        {

        }

        /// <summary>
        /// A null source leaves the new wave with default values instead of throwing.
        /// </summary>
        public Pulje(Pulje p)
        {
            if (p == null)
                return;

            this.UID = p.UID;
            this.Navn = p.Navn;
            this.EtappeUID = p.EtappeUID;
            this.StartTid = p.StartTid;
            this.WaveStartTid = p.WaveStartTid;
            this.WaveStartTidFormatert = p.WaveStartTidFormatert;
            this.BruttoTid = p.BruttoTid;
            this.Leading = p.Leading;
            this.Runder = p.Runder;
        }
    }
}
