/*
 * Connection state of one device antenna, and whether it is internal.
 */
namespace Common.EQ
{
    public class DeviceAntenna
    {
        public bool Connected { get; set; }
        public bool IsInternal { get; set; }
    }
}
