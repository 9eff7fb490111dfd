/*
 * One battery's active and present flags, with an optional power level and voltage.
 */
namespace Common.EQ
{
    public class DeviceBattery
    {
        public bool IsActive { get; set; }
        public bool IsPresent { get; set; }
        public int? PowerLevel { get; set; }
        public decimal? Voltage { get; set; }
    }
}
