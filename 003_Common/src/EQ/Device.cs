namespace EQ
{
    /// <summary>
    /// A device registered to a user (User.Devices)
    /// </summary>
    public class Device
    {
    }
}
