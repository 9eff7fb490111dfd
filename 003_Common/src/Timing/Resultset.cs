/*
 * Carries one page of results with paging figures and counts. It can hold plain times, competition
 * standings or series times, with the query and filter that produced them.
 */
using Common.Timing.Communication;
using System.Collections.Generic;

namespace Common.Timing
{
    public class Resultset
    {

        public int Count { get; set; }
        public int Startat { get; set; }
        public List<Common.Timing.Communication.Tid> Items { get; set; }

        public List<KonkurranseTid> CompetitionItems { get; set; }

        /// <summary>
        /// Only Items and CompetitionItems start empty; SerieItems and Series stay null until set.
        /// </summary>
        public Resultset()
        {
            this.Items = new List<Common.Timing.Communication.Tid>();
            this.CompetitionItems = new List<KonkurranseTid>();
        }

        public int TotalItems { get; set; }
        public int ItemCount { get; set; }
        public double TotalPages { get; set; }
        public double Page { get; set; }
        public string Query { get; set; }
        public Data.Serie Series { get; set; }
        public List<SerieTid> SerieItems { get; set; }
        public string Filter { get; set; }
        public int StartedItems { get; set; }
        public int CompletedCount { get; set; }

    }
}
