/*
 * Asks the version server (setting versioncheck_connection) whether a newer version of an
 * application exists than the one given. Gives null when the server can't be asked.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using TALVAVEX.VersionChecker;

namespace Common.Utils
{
    public static class VersionCheck
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(VersionCheck));

        public static async Task<VersionCheckResponse> CheckVersion(string application, string version)
        {
            try
            {
                using (var client = new HttpClient { BaseAddress = new Uri(Config.GetAppSetting("versioncheck_connection", "http://version.service.example/")), Timeout = TimeSpan.FromSeconds(10) })
                {
                    var response = await client.GetAsync($"Version/{Uri.EscapeDataString(application)}?version={Uri.EscapeDataString(version)}").ConfigureAwait(false);
                    response.EnsureSuccessStatusCode();
                    return JsonConvert.DeserializeObject<VersionCheckResponse>(await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
            catch (Exception e)
            {
                log.Error(e);
                return null;
            }
        }
    }
}
