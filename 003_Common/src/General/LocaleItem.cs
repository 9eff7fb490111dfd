/*
 * Describes one locale resource: its URL, key, size and last modification time.
 */
using System;

namespace Common.General
{
    public class LocaleItem
    {
        public string url { get; set; }
        public string key { get; set; }
        public int size { get; set; }
        public DateTime lastModified { get; set; }
    }
}
