/*
 * Represents a user account with contact data, devices, external login, two-factor flags and roles
 * nested under two integer keys. Both Newtonsoft.Json and System.Text.Json leave the password hash
 * and trusted login devices out of JSON. HasRole searches every role in every inner dictionary,
 * and Caption builds a display name.
 */
using EQ;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Timing
{
    [Serializable()]
    public class User
    {
        public int ID { get; set; }
        public string Firstname { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public string Phonenumber { get; set; }
        public List<Device> Devices { get; set; } = new List<Device>();

        public Dictionary<int, Dictionary<int, UserRole>> Roles { get; set; }
        public ExternalLogin ExternalLogin{ get; set; }
        public string FacebookId { get; set; }
        public bool FacebookConnected { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public List<EQ.TrustedLoginDevice> TrustedLoginDevices { get; set; } = new List<EQ.TrustedLoginDevice>();
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public string PasswordHash { get; set; }
        public string Username { get; set; }
        public EQ.TrustedLoginDevice CurrentTrustedLoginDevice { get; set; }

        public bool IsUsing2FA { get; set; }
        public bool Passed2FA { get; set; }

        /// <summary>
        /// Matches names ignoring case under the invariant culture. Roles and rolename must be
        /// non-null, or these calls throw.
        /// </summary>
        public bool HasRole(string rolename) => Roles.SelectMany(r => r.Value).Where(ro => rolename.Equals(ro.Value.Name, StringComparison.InvariantCultureIgnoreCase)).Select(a => a.Value).Count() > 0;
        /// <summary>
        /// Matches on role ID across all inner dictionaries.
        /// </summary>
        public bool HasRole(int roleuid) => Roles.SelectMany(r => r.Value).Where(ro => ro.Value.ID == roleuid).Select(a => a.Value).Count() > 0;
        
        /// <summary>
        /// Joins the non-empty first name and surname with a space. Falls back to Email only when
        /// both names are empty.
        /// </summary>
        public string Caption()
        {
            var caption = new List<string>();
            if (!string.IsNullOrEmpty(Firstname)) caption.Add(Firstname);
            if (!string.IsNullOrEmpty(Surname)) caption.Add(Surname);
            if (caption.Count == 0) caption.Add(Email);
            return string.Join(" ", caption);
        }
    }
}
