/*
 * Maps a configuration element with required type and url attributes and an optional timeout
 * attribute, each returned as a string.
 */
using System;
using System.Configuration;

namespace Common.DAO.NotifyServersConfig {
	public class Server : ConfigurationElement {
		[ConfigurationProperty("type", IsRequired = true)]
		public string Type {
			get { return this["type"] as string; }
		}
		[ConfigurationProperty("url", IsRequired = true)]
		public string Url {
			get { return this["url"] as string; }
		}
		[ConfigurationProperty("timeout", IsRequired = false)]
		public string Timeout {
			get { return this["timeout"] as string; }
		}
	}
}
