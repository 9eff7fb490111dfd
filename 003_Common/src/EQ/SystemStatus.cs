/*
 * Reports one service's name, version, listen address, online state and queue counts at a point in
 * time.
 */
using System;
using System.Collections.Generic;

namespace Common.EQ
{
    public class SystemStatus
    {
        public string SystemName { get; set; }

        /// <summary>
        /// A write-only alias: a value set through Name lands in SystemName, and serializers that
        /// read getters never output Name.
        /// </summary>
        public string Name
        { 
            set     
            {
                SystemName = value;
            }
        }

        public string Version { get; set; }
        public Uri ListenAddress { get; set; }
        public DateTime Time { get; set; }
        public bool IsOnline { get; set; }
        public List<QueueStatus> Queues { get; set; }
        public string Details { get; set; }
    }
}
