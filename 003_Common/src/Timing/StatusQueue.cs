/*
 * Holds a named status report made of lines, each with a name, description and count. AddQueue
 * builds a line from its arguments and appends it to Queues, so lines keep the order of the calls.
 */
using System.Collections.Generic;

namespace Common.Timing
{
    public class StatusQueue
    {
        public string Name { get; set; }
        public List<StatusQueueLine> Queues { get; set; }

        public StatusQueue()
        {
            this.Queues = new List<StatusQueueLine>();
        }

        public void AddQueue(string name, string description, int count)
        {
            var q = new StatusQueueLine()
            {
                Name = name,
                Description = description,
                Count = count
            };
            this.Queues.Add(q);
        }
    }

    public class StatusQueueLine
    {
        public string Name { get; set; }
        public int Count { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// AddQueue never sets this, so lines it creates start with Alert false.
        /// </summary>
        public bool Alert { get; set; }
    }

}
