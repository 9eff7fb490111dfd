/*
 * Pairs a numeric identifier with a name.
 */
using System;

namespace Common.Timing
{
    public class Map
    {
        public Int32 UID { get; set; }
        public String Navn { get; set; }
    }
}
