using Common;
using Common.DAO;
using Common.DAO.Proxy;
using WebProxy = Common.DAO.Proxy.WebProxy;
using Common.General;
using Common.NewtonsoftCustomExtension;
using Common.Timing;
using Common.Utils;
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Tests.Common
{
    public class CommonTests
    {
        [Fact]
        public void ConfigReadsAndWritesAppSettings()
        {
            // These asserts need the test config to set debug to true and to leave test_missing
            // out; api_connection may be absent or 5, since 5 is also the default.
            Assert.True(Config.GetAppSetting("debug", false));
            Assert.Equal(5, Config.GetAppSetting("api_connection", 5));
            Assert.Equal("none", Config.GetAppSetting("test_missing", "none"));

            Config.SetAppSetting("test_number", 42);
            // The setting is read back by reopening the config file from disk, not through Config,
            // so the assert sees what was written, stored as the string "42".
            var map = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            var saved = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            Assert.Equal("42", saved.AppSettings.Settings["test_number"].Value);
        }

        [Fact]
        public void VersionCheckNewerAndNotNewer()
        {
            ResultsStandIn.Ensure();
            var newer = VersionCheck.CheckVersion("EQBiathlon", "2025-12-22-1100").Result;
            Assert.True(newer.NewVersionExists);
            Assert.Equal("2026-01-10-0900", newer.NewVersion);
            // Passing the served version itself compares equal, so no newer version is reported.
            Assert.False(VersionCheck.CheckVersion("EQBiathlon", "2026-01-10-0900").Result.NewVersionExists);
        }

        [Fact]
        public void IPAddressConverterBothWays()
        {
            // IPv6 loopback serialises as "::1"; ApiAccess is serialised without passing a
            // converter, while the two asserts after the round trip pass one explicitly on a bare
            // IPAddress.
            var access = new ApiAccess { IpAddresses = new List<IPAddress> { IPAddress.Parse("10.0.0.1"), IPAddress.IPv6Loopback } };
            var json = JsonConvert.SerializeObject(access);
            Assert.Contains("\"IpAddresses\":[\"10.0.0.1\",\"::1\"]", json);
            Assert.Equal(access.IpAddresses, JsonConvert.DeserializeObject<ApiAccess>(json).IpAddresses);
            Assert.Equal("\"127.0.0.1\"", JsonConvert.SerializeObject(IPAddress.Loopback, new IPAddressConverter()));
            Assert.Equal(IPAddress.Loopback, JsonConvert.DeserializeObject<IPAddress>("\"127.0.0.1\"", new IPAddressConverter()));
        }

        [Fact]
        public void TimezoneOfTheRequestedZone()
        {
            var file = Path.GetTempFileName();
            // A minimal windowsZones file that maps Etc/UTC to the Windows zone named by its other
            // attribute, so the lookup must give a zero base offset.
            File.WriteAllText(file, "<supplementalData><windowsZones><mapTimezones><mapZone other=\"UTC\" territory=\"001\" type=\"Etc/UTC\"/></mapTimezones></windowsZones></supplementalData>");
            Assert.Equal(TimeSpan.Zero, new OlsonTimezone(file).GetTimezoneInfo("Etc/UTC").BaseUtcOffset);
        }

        [Fact]
        public void CsvDoublesTheQualifier()
        {
            var table = new DataTable();
            table.Columns.Add("size \"in\"");
            table.Rows.Add("say \"5\" inch");
            // NewLine is fixed to "\n" so the expected text does not depend on the platform line
            // ending.
            var csv = new StringWriter { NewLine = "\n" };
            Rfc4180Writer.WriteDataTable(table, csv, true);
            // The header and the cell each contain quotes. Each quote is doubled and the whole
            // field quoted, so size "in" becomes "size ""in""".
            Assert.Equal("\"size \"\"in\"\"\"\n\"say \"\"5\"\" inch\"\n", csv.ToString());
        }

        [Fact]
        public void RegionCopyAndPageAtThePageStart()
        {
            Assert.Equal("INN", new Region(new Region { UID = 3, Navn = "Innlandet", ShortName = "INN" }).ShortName);
            // Startat equal to Count gives page 2 and one less gives page 1, which pins the page
            // boundary.
            Assert.Equal(2, new baseSet { Count = 20, Startat = 20 }.Page);
            Assert.Equal(1, new baseSet { Count = 20, Startat = 19 }.Page);
        }

        [Fact]
        public void ImportTimeWithAndWithoutDate()
        {
            var day = new DateTime(2024, 1, 1);
            // With a TimeFormat holding a date, the date in the text (2 January) wins over day; a
            // bare time is instead added to day.
            Assert.Equal(day.AddDays(1).AddHours(10), new ImportRowCollection { TimeFormat = "dd.MM.yyyy HH:mm:ss" }.GetDateTime("02.01.2024 10:00:00", day));
            Assert.Equal(day.AddHours(10), new ImportRowCollection().GetDateTime("10:00:00", day));
        }

        [Fact]
        public void SybaseDateInTheGivenCulture()
        {
            var current = Thread.CurrentThread.CurrentCulture;
            // A Norwegian thread culture makes any formatting that ignored the culture argument
            // give different text. The finally block restores the culture for later tests on this
            // thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("nb-NO");
            try
            {
                var date = new SybaseDate { basedate = new DateTime(2024, 1, 15, 13, 5, 9) };
                var us = new CultureInfo("en-US");
                Assert.Equal("1/15/2024", date.locale_date(us));
                Assert.Equal("1:05:09 PM", date.locale_time(us));
                Assert.Equal("Monday, January 15, 2024", date.locale_date_long(us));
                Assert.Equal("Monday, January 15, 2024 1:05 PM", date.locale_datetime_full(us, true));
                // basedate has an unspecified Kind, and the expected text keeps 13:05:09 with a Z
                // suffix, so no shift from local time is made.
                Assert.Equal("2024-01-15T13:05:09.000Z", date.iso_time());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = current;
            }
        }

        [Fact]
        public void ErrorStatusIsNoAnswer()
        {
            ResultsStandIn.Ensure();
            // An error status from the server must give null, not an exception.
            Assert.Null(new SystemStatistics("http://127.0.0.1:5181/Api").GetServerStatus());
        }

        [Fact]
        public void ProxyServesNoExpiredAnswer()
        {
            var proxy = new WebProxy();
            // A ttl of -1 makes any entry the proxy times out at once; both fields are private, so
            // they are reached by reflection.
            typeof(WebProxy).GetField("ttl", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(proxy, -1);
            var client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:5181/") };
            // an entry of a TTL of -1 minute, past it as soon as it is cached; put straight into the
            // cache, as Add's worker would still wait for more when the test domain unloads
            var item = new ProxyItem(client, "status", new MemoryStream(new byte[] { 1 }), -1);
            item.ToByte();
            var cache = (ConcurrentDictionary<ulong, ProxyItem>)typeof(WebProxy).GetField("cache", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(proxy);
            cache[item.Key()] = item;
            // The cached entry is already past its time, so Get must treat it as missing instead
            // of returning its one byte.
            Assert.Null(proxy.Get(client, "status", HttpMethod.Get));
        }
    }
}
