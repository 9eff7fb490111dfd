/*
 * Holds a partner string, a ChangesSince timestamp and five lists of integer ids for events,
 * stations, classes, time and participants.
 */
namespace Common.Timing
{
    using System;
    using System.Collections.Generic;

    public class EventChanges
    {
        public string Partner
        {
            get; set;
        }
        public DateTime ChangesSince
        {
            get; set;
        }
        /// <summary>
        /// These lists are public fields that start empty, so callers can add ids without null
        /// checks.
        /// </summary>
        public List<int> Events = new List<int>();
        public List<int> Stations = new List<int>();
        public List<int> Classes = new List<int>();
        public List<int> Time = new List<int>();
        public List<int> Participants = new List<int>();
    }
}
