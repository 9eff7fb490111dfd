/*
 * Pairs a message with a list of SystemStatus entries held in Queues.
 */
using System.Collections.Generic;

namespace Common.EQ
{
    public class SystemStatusWrapper
    {
        public string Message { get; set; }
        public List<SystemStatus> Queues { get; set; }
    }
}
