using Common.DAO.Json.Object;
using Common.Local.DAO;
using System;
using System.Configuration;

namespace Common.DAO.NotifyServersConfig
{
    /// <summary>
    /// The Class that contains notify server settings
    /// </summary>
    public class ServerConfig : ConfigurationSection
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public static ServerConfig Settings { get; } = (ServerConfig)ConfigurationManager.GetSection("notifyserversection");

        /// <summary>
        /// Gets the servers.
        /// </summary>
        /// <value>
        /// The servers.
        /// </value>
        [ConfigurationProperty("servers")]
        public ServersElementCollection Servers
        {
            get { return (ServersElementCollection)base["servers"]; }
        }
    }
    /// <summary>
    /// Element Class
    /// </summary>
    public class ServerElement : ConfigurationElement
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [ConfigurationProperty("type",IsRequired =true)]
        public string Type
        {
            get { return (string)base["type"]; }
        }
        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <value>
        /// The URL.
        /// </value>
        [ConfigurationProperty("url", IsRequired = true)]
        public string Url
        {
            get { return (string)base["url"]; }
        }
        /// <summary>
        /// Gets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        [ConfigurationProperty("timeout", IsRequired = false)]
        public int Timeout
        {
            get { return (int)base["timeout"]; }
        }
    }
}
