/*
 * Holds a list of teams on top of baseSet, along with a count of them.
 */
using Common.Timing;
using System.Collections.Generic;

namespace Common.Timing
{
    public class TeamSet: baseSet
    {
        public List<Lag> Items = new List<Lag>();
        /// <summary>
        /// The list is a public field and can be set to null, so the count returns 0 in that case.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (Items == null)
                    return 0;
                return Items.Count;

            }
        }
    }
}
