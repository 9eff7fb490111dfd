/*
 * Links a bib number to a shooting lane at a given time, event and station.
 */
using System;

namespace Common.EQ
{
    public class BibForShootingLane
    {
        public int Lane { get; set; }
        public DateTime Time { get; set; }
        public int EventUID { get; set; }
        public int Bib { get; set; }
        public int StationUID { get; set; }
    }
}
