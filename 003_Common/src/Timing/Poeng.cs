/*
 * One row of a points scale: an inclusive place range with the points and bonus seconds it earns.
 */
using System;

namespace Common.Timing
{
    public class Poeng
    {
        public Int32 PlassFra { get; set; }
        public Int32 PlassTil { get; set; }
        public Int32 BonusSekunder { get; set; }
        public Int32 Value { get; set; }
    }
}
