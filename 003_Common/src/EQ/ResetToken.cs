/*
 * A named reset token for a username. Its strings default to empty rather than null, and Expires
 * may be null.
 */
using System;

namespace Common.EQ
{
    public class ResetToken
    {
        public int Id { get; set; }
        public string Name { get; set; } = "";
        public string Token { get; set; } = "";
        public string Username { get; set; } = "";
        public DateTime? Expires { get; set; }
    }
}
