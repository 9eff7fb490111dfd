/*
 * Holds, for one event, a DateTime per int id under each updated result key.
 */
using System;
using System.Collections.Generic;

namespace Common.RankingEngine
{
    public class ResultKeysUpdated
    {
        public Dictionary<ResultKey, Dictionary<int, DateTime>> keys = new Dictionary<ResultKey, Dictionary<int, DateTime>>();
        public int eventId { get; set; }

    }
}
