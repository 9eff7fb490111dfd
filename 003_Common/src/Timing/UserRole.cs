/*
 * Role record that ties a role ID and name to an organizer ID and an event ID.
 */
using System;

namespace Common.Timing
{
    [Serializable()]
    public class UserRole
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int OrganizerID { get; set; }
        public int EventID { get; set; }
    }
}
