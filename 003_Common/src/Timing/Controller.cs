/*
 * Holds two strings, id and mac.
 */
namespace Common.Timing
{
    public class Controller
    {
        public string id { get; set; }
        public string mac { get; set; }
    }
}
