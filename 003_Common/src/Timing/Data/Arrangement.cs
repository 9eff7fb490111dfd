/*
 * The complete data of one event as the results API gives it, with its stations by UID.
 */
using System;
using System.Collections.Generic;

namespace Common.Timing.Data
{
    public class Arrangement
    {
        public int UID { get; set; }
        public string Navn { get; set; }
        public DateTime Dato { get; set; }
        public DateTime Aktiv { get; set; }
        public string TidsSone { get; set; }
        public int Sortering { get; set; }
        public string KlubbFormat { get; set; }
        public DateTime ForsteStart { get; set; }
        public string navnFormat { get; set; }
        public Forbund Forbund { get; set; }
        public List<int> Kjede { get; set; }
        public bool Publiseres { get; set; }
        public Dictionary<int, Stasjon> Stasjoner { get; set; }
    }
}
