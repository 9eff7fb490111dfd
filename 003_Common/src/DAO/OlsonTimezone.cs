/*
 * Maps IANA (Olson) time zone names to Windows TimeZoneInfo objects using a windowsZones XML
 * mapping file, loaded once when the shared instance is built. A lookup finds the mapZone element
 * whose type attribute equals the name. It then resolves that element's other attribute with
 * FindSystemTimeZoneById. Every failure along the way ends in a null result instead of an
 * exception.
 */
#region

using System;
using System.IO;
using System.Net.Http;
using System.Xml;

using log4net;

#endregion

namespace Common.DAO
{
    //notes: https://msdn.microsoft.com/en-us/library/ms912391(v=winembedded.11).aspx
    public class OlsonTimezone
    {
        private readonly XmlDocument data;

        static readonly ILog log = LogManager.GetLogger(typeof(OlsonTimezone));

        /// <summary>
        /// Built during static initialization from the timezone_database setting. The default is
        /// windowsZones.xml, found relative to the working directory.
        /// </summary>
        public static OlsonTimezone Instance = new OlsonTimezone(Config.GetAppSetting("timezone_database", "windowsZones.xml"));



        public OlsonTimezone(string file)
        {

            if (data == null)
            {
                data = new XmlDocument();
                // A missing file is only logged and the document stays empty. Later lookups then
                // meet a null DocumentElement, and the catch in GetTimezoneInfo turns that into a
                // logged error and a null result.
                if (File.Exists(file))
                {
                    data.Load(file);
                }
                else
                {
                    log.ErrorFormat("Could not load Olson timezones, checking for file {0} in  {1}", file, Directory.GetCurrentDirectory());
                }
            }
        }

        //https://msdn.microsoft.com/en-us/library/system.timezoneinfo.aspx
        //https://docs.microsoft.com/en-us/azure/cosmos-db/timezones#map-zones
        public TimeZoneInfo GetTimezoneInfo(string olsonTimezone)
        {

            TimeZoneInfo tz = null;

            try
            {
                XmlElement root = data.DocumentElement;
                XmlNamespaceManager manager = new XmlNamespaceManager(data.NameTable);
                // For example, Europe/Oslo matches mapZone type="Europe/Oslo", and that element's
                // other attribute names the Windows zone to look up. The first matching element is
                // used.
                var timezone = root.SelectSingleNode("/supplementalData/windowsZones/mapTimezones/mapZone[@type='" + olsonTimezone + "']", manager);
                if (timezone != null)
                {
                    // A matching element without an other attribute throws here, which the outer
                    // catch logs before returning null.
                    var windowsTimezone = timezone.Attributes["other"].Value.ToString();
                    try
                    {
                        // Not-found and invalid-zone errors are swallowed without logging, unlike
                        // other errors, which reach the outer catch.
                        tz = TimeZoneInfo.FindSystemTimeZoneById(windowsTimezone);
                    }
                    catch (TimeZoneNotFoundException) { }
                    catch (InvalidTimeZoneException) { }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
            }
            return tz;
        }
    }
}
