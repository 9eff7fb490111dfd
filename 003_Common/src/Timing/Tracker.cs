/*
 * Plain holder of a type, a URL and a key string, with no behaviour.
 */
using SubjectUID = System.Int32;

using RaceIntlUID = System.Int32;
using System;
using static Common.Enums;

namespace Common.Timing
{
    public class Tracker
    {
        public string Type { get; set; }
        public string Url { get; set; }
        public string Key { get; set; }
    }
}
