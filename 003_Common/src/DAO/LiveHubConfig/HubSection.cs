/*
 * Loads the 'Hubs' configuration section, or an empty HubSection when it is absent, and exposes
 * its Hub entries.
 */
using System.Configuration;

namespace Common.DAO.LiveHubConfig
{
    public class HubSection : ConfigurationSection
    {
        public static HubSection GetConfig()
        {
            return (HubSection)ConfigurationManager.GetSection("Hubs") ?? new HubSection();
        }

        [ConfigurationProperty("Hubs")]
        [ConfigurationCollection(typeof(Hubs), AddItemName = "Hub")]
        public Hubs Hubs => base["Hubs"] as Hubs;
    }
}
