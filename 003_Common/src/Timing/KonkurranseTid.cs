/*
 * Holds one team's standing in a competition: its accumulated time, its place, its gap as a raw
 * number and as display text, and the individual times behind it. The nested competition object
 * and the time list start non-null, so callers can fill them at once.
 */
using Common.Timing.Communication;
using System;
using System.Collections.Generic;

namespace Common.Timing
{
    public class KonkurranseTid
    {
        public Int32 LagUID { get; set; }
        public string Navn { get; set; }
        public Int64 AkkumulertTid { get; set; }
        public Int32 Plassering { get; set; }
        public Int64 Diff { get; set; }
        public string DiffFormatert { get; set; }
        public LagKonkurranse Konkurranse { get; set; } = new LagKonkurranse();
        public List<Common.Timing.Communication.Tid> Tider { get; set; } = new List<Communication.Tid>();

        public KonkurranseTid()
        {
            this.Tider = new List<Communication.Tid>();
        }
    }
}
