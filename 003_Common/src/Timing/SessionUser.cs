/*
 * Holds the session's view of a user: login state, display fields and the linked user record.
 */
using Common.Timing;

namespace Common.Timing
{
    public class SessionUser
    {
        public string ID { get; set; }
        public bool LoggedIn { get; set; }
        public string Caption { get; set; }
        public string Username { get; set; }
        public string Avatar { get; set; }

        public User CurrentUser { get; set; }
    }
}
