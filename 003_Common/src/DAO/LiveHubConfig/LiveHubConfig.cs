using System;
using System.Configuration;

namespace Common.DAO.LiveHubConfig
{
    /// <summary>
    /// Hub element
    /// </summary>
    public class Hub : ConfigurationElement
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        [ConfigurationProperty("type", IsRequired = true)]
        public string Type
        {
            get { return base["type"] as string; }
        }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        [ConfigurationProperty("url", IsRequired = true)]
        public string Url
        {
            get { return base["url"] as string; }
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        [ConfigurationProperty("parameters", IsRequired = false)]
        public string Parameters
        {
            get { return base["parameters"] as string; }
        }

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        [ConfigurationProperty("timeout", IsRequired = false)]
        public string Timeout
        {
            get { return base["timeout"] as string; }
        }
    }

    /// <summary>
    /// The Class that contains hub settings
    /// </summary>
    public class HubConfig : ConfigurationSection
    {
        /// <summary>
        /// Gets the settings.
        /// </summary>
        /// <value>
        /// The settings.
        /// </value>
        public static HubConfig Settings { get; } = (HubConfig)ConfigurationManager.GetSection("dao");

        /// <summary>
        /// Gets the hubs.
        /// </summary>
        /// <value>
        /// The hubs.
        /// </value>
        [ConfigurationProperty("hubs")]
        public HubsElementCollection Hubs
        {
            get { return (HubsElementCollection)base["hubs"]; }
        }
    }


    /// <summary>
    /// Element Class
    /// </summary>
    public class HubElement : ConfigurationElement
    {
        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        [ConfigurationProperty("type", IsRequired = true)]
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
        /// Gets the parameters.
        /// </summary>
        /// <value>
        /// The parameters.
        /// </value>
        [ConfigurationProperty("parameters", IsRequired = false)]
        public string Parameters
        {
            get { return (string)base["parameters"]; }
        }

        /// <summary>
        /// Gets the timeout.
        /// </summary>
        /// <value>
        /// The timeout.
        /// </value>
        [ConfigurationProperty("timeout", IsRequired = false)]
        public string Timeout
        {
            get { return (string)base["timeout"]; }
        }
    }
}
