/*
 * Holds one page of Deltaker items keyed by int, with paging fields. Unlike baseSet, TotalPages
 * and Page are stored values, not computed ones.
 */
using System.Collections.Generic;

namespace Common.Timing
{
    public class DeltakerSet
    {
        public int Count { get; set; }
        public int Startat { get; set; }
        public Dictionary<int, Deltaker> Items { get; set; }

        public DeltakerSet()
        {
            // Items starts as an empty dictionary, so it is not null unless it is reassigned.
            Items = new Dictionary<int, Deltaker>();

        }
        public int TotalItems { get; set; }
        public int ItemCount { get; set; }
        public double TotalPages { get; set; }
        public double Page { get; set; }
        public string Query { get; set; }
    }
}
