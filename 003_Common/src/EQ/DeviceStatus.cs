/*
 * Snapshot of one timing device's state at Time: connection, batteries, antennas, last GPIO read,
 * last tag, messages and last contact and push times. The list properties have no initialiser and
 * stay null until assigned, and the nullable times may be null.
 */
using System;
using System.Collections.Generic;
using Common.Timing.StreamManager;
using Common.EQEnums;

namespace Common.EQ
{
    public class DeviceStatus
    {
        public string DeviceId { get; set; }
        public bool OnBattery { get; set; }
        public DateTime Time { get; set; }
        public DateTime? LastSeen { get; set; }
        public DateTime? LastPush { get; set; }
        public List<GPIORead> LastGpioRead { get; set; }

        public DateTime? LastTagTime { get; set; }
        public string Channel { get; set; }
        public List<DeviceBattery> Batteries { get; set; }
        public List<DeviceAntenna> Antennas { get; set; }
        public bool Connected { get; set; }
        public List<DeviceMessage> Messages { get; set; }
        
        public string LastTag { get; set; }
        public DeviceType DeviceType { get; set; }
        public bool IsStream { get; set; }
    }
}
