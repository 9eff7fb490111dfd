/*
 * Holds four counts, split into total, class, wave and gender.
 */
using System;

namespace Common.Timing
{
    public class PlasseringAntall
    {
        public Int32 Total {get;set;}
        public Int32 Klasse {get;set;}
        public Int32 Pulje {get;set;}
        public Int32 Kjonn { get; set; }
}
}
