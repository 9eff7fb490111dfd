/*
 * Holds a string value paired with a From–To time span.
 */
using System;

namespace Common.Timing
{
    public class Alias
    {
        public DateTime From { get; set; }
        public DateTime To { get; set; }
        public string Value { get; set; }
    }
}
