/*
 * A string-only message envelope with type, prefix, key and data fields.
 */
using System;

namespace Common.EQ
{
    public class HubMessage
    {
        public string Type { get; set; }
        public string Prefix { get; set; }
        public string Key { get; set; }
        public string Data { get; set; }
    }
}
