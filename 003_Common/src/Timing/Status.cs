/*
 * Pairs a name with a list of StatusQueueLine entries appended through Add.
 */
using Common.Timing;
using System.Collections.Generic;

namespace Common.Timing
{
    public class Status
    {
        public string Name { get; set; }
        public List<StatusQueueLine> Queues { get; set; }
				/// <summary>
				/// Starting empty lets Add run straight after construction.
				/// </summary>
				public Status() {
					Queues = new List<StatusQueueLine>();
				}

        public void Add(StatusQueueLine sq)
        {
            Queues.Add(sq);
        }

    }
}
