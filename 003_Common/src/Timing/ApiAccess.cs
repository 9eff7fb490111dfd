/*
 * Describes one partner's API access: role, header, validity window, user, allowed IP addresses
 * and partner event ids. Helper setters fill it from raw values, and identity rests on Id alone.
 * ApiAccessInfo is a smaller shape listing partner, URL and event ids.
 */
using Common.NewtonsoftCustomExtension;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;

namespace Common.Timing
{
    public class ApiAccess
    {
        public int Id { get; set; }
        public AccessRole Role { get; set; }
        public string Header { get; set; }
        public string Partner { get; set; }
        public DateTime ValidFrom { get; set; }
        public DateTime ValidTo { get; set; }
        public User User { get; set; }
        /// <summary>
        /// The IP list is read and written as JSON through IPAddressConverter.
        /// </summary>
        [JsonConverter(typeof(IPAddressConverter))]
        public List<IPAddress> IpAddresses { get; set; } = new List<IPAddress>();

        public List<int> PartnerEventId { get; set; } = new List<int>();

        public ApiAccess() { }

        /// <summary>
        /// An int-to-enum cast keeps the number as given, so a value with no named AccessRole
        /// member is stored unchanged.
        /// </summary>
        public void SetRole(int role)
        {
            try
            {
                Role = (AccessRole)role;
            }
            catch
            {
                Role = AccessRole.ANONYMOUS;
            }
        }

        public void SetFilter(string ips = null)
        {
            if (string.IsNullOrEmpty(ips))
            {
                return;
            }
            var splitt = ips.Split(',');
            foreach (var item in splitt)
            {
                if (IPAddress.TryParse(item, out IPAddress address))
                    IpAddresses.Add(address);
            }
        }

        /// <summary>
        /// Null or empty input keeps the existing Header instead of clearing it.
        /// </summary>
        public void SetHeader(string header = null)
        {
            if (!string.IsNullOrEmpty(header))
            {
                Header = header;
            }
        }

        /// <summary>
        /// Two accesses are equal whenever their Ids match, whatever their other fields.
        /// GetHashCode returns Id to stay consistent, so sets and dictionaries merge such entries.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj is ApiAccess)
            {
                var aa = obj as ApiAccess;
                return Id == aa.Id;
            }
            return false;
        }
        public override int GetHashCode()
        {
            return Id;
        }
    }

    public class ApiAccessInfo
    {
        public string Partner { get; set; }
        public string Url { get; set; }
        public List<int> Events { get; set; }
    }
}
