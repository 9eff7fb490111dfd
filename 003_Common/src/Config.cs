/*
 * Reads and writes the program's appSettings (its .config file). GetAppSetting falls back to the
 * given default when the key is missing or its value does not convert; SetAppSetting saves the file.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace Common
{
    public static class Config
    {
        public static T GetAppSetting<T>(string key, T defaultValue)
        {
            return DAO.V2.Base.GetAppSetting(key, defaultValue);
        }

        public static void SetAppSetting<T>(string key, T value)
        {
            // The file that ConfigurationManager reads, also when a host such as a test runner loads the program
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, Convert.ToString(value, CultureInfo.InvariantCulture));
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}
