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
                // Startat 0 always means page 1. Startat 25 with Count 20 gives floor(1.25) + 1 = 2, as does
                // Startat 20, the first item of page 2.
                if (Startat != 0)
                {
                    return Math.Floor((Double)Startat / (Double)Count) + 1;
                }
                return (Double)1;
            }
        }
    }
}
