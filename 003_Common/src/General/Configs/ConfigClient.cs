/*
 * Client settings for a call: timeout, type, URL and parameters, all stored as strings.
 */
namespace Common.General.Configs
{
    public class ConfigClient
    {
        public string timeout { get; set; }
        public string type { get; set; }
        public string url { get; set; }
        public string parameters { get; set; }
    }
}
