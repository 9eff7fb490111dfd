/*
 * Loads the 'Servers' configuration section, or a new empty ServerSection when none is configured,
 * and exposes its entries, each written as a 'server' element.
 */
using System.Configuration;

namespace Common.DAO.NotifyServersConfig
{
    public class ServerSection : ConfigurationSection
    {
        public static ServerSection GetConfig()
        {
            return (ServerSection)ConfigurationManager.GetSection("Servers") ?? new ServerSection();
        }

        [ConfigurationProperty("Servers")]
        [ConfigurationCollection(typeof(Servers), AddItemName = "server")]
        public Servers Servers => base["Servers"] as Servers;
    }
}
