/*
 * Holds paging state; total pages and the current page are computed from the stored counts.
 */
using System;

namespace Common.Timing
{
    public class baseSet
    {
        public int Count { get; set; }
        public int Startat { get; set; }
        public int TotalItems { get; set; }
        public string Query { get; set; }

        public Double TotalPages
        {
            get
            {
                // 45 items with Count 20 gives ceil(2.25) = 3. Count 0 throws on the decimal
                // division.
                return (Double)Math.Ceiling((decimal)TotalItems / (decimal)Count);
            }
        }

        public Double Page
        {
            get
            {
                // Startat 0 always means page 1. Startat 25 with Count 20 gives ceil(1.25) = 2.
                if (Startat != 0)
                {
                    return Math.Ceiling((Double)Startat / (Double)Count);
                }
                return (Double)1;
            }
        }
    }
}
