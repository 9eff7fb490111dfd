/*
 * Wraps the timing results API: it logs a user in, keeps an access token renewed, remembers the
 * chosen event and contestant, and fetches events, stations, passes and contestants. Connect must
 * succeed before GetEvents returns anything. SetEvent must run before passes, stations or
 * contestants can be looked up. A timer checks the token every five seconds and renews it after
 * expiry, using the stored credentials.
 */
using Common;
using Common.DAO;
using Common.Timing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ImageServer.Classes
{
    public class EQServer
    {
        private Common.Timing.Data.Arrangement @event;
        private Deltaker contestant;
        private System.Threading.Timer apikeyTimer;
        public string ApiAccessToken;
        public DateTime ApiAccessTokenExpires;
        public string Username = "";
        /// <summary>
        /// Kept after Connect so that the timer can request a new token without the user.
        /// </summary>
        public string Password = ""; 
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public EQServer()
        {
            Username = Config.GetAppSetting<string>("eq_username", "");
            // The timer passes null as its state, which handleApikey treats as a routine check and
            // not as a forced renewal.
            apikeyTimer = new System.Threading.Timer(this.handleApikey, null, new TimeSpan(0, 0, 5), new TimeSpan(0, 0, 5));
        }

        private void handleApikey(object state)
        {
            // Routine checks stop here while no token has been obtained or the current one is
            // still valid. With expiry at 10:00:00, a tick at 09:59:55 returns and a tick at
            // 10:00:05 renews.
            if (state == null)
            {
                if (ApiAccessTokenExpires == DateTime.MinValue || (DateTime.Now - ApiAccessTokenExpires).TotalSeconds < 0) return;
            }
            ApiAccess apikey = PublicApi.Instance.GetApiAccess(new EQ.Data.UserLogin() { Username = this.Username, Password = this.Password });

            // On failure the token is cleared and the expiry is set back to MinValue, which also
            // stops timer renewals until Connect forces one.
            if (apikey == null || apikey.Header == null)
            {
                ApiAccessToken = null;
                ApiAccessTokenExpires = DateTime.MinValue;
                log.ErrorFormat("Cant recieve access token for user {0}. API not available", Username);
                return;
            }
            log.DebugFormat("Recieved accesstoken **** for user {0} that expires {1}", Username, apikey.ValidTo);
            PublicApi.Instance.SetHeader("apikey", apikey.Header);
            ApiAccessToken = apikey.Header;
            ApiAccessTokenExpires = apikey.ValidTo;
        }
        
        public int UserId { get; private set; }

        public bool Connect(string username, string password)
        {
            try
            {
                UserId = PublicApi.Instance.GetUserId(username, password);
                
                if (UserId > 0)
                {
                    log.DebugFormat("User {0} logged in successfully", username);
                    this.Username = username;
                    this.Password = password;
                    // A non-null state forces a token request. Without a token, the login counts
                    // as failed and the username is not saved.
                    handleApikey(new object());
                    if(ApiAccessToken == null)
                    {
                        return false;
                    } 
                    
                    writeSettingsFile();
                }
                return UserId > 0;
            }
            catch (Exception e)
            {
                log.Error(e);
            }

            return false;
        }

        public Common.Timing.Data.Arrangement SelectedEvent()
        {
            return @event;
        }

        public List<Pass> GetPasses(Settings s, DateTime? fromTime = null)
        {
            List<Pass> passes = new List<Pass>();
            // With a resume time, the window runs from that time to one day later, for example
            // 10:00:00.001 to 10:00:00.001 the next day. Otherwise the window is TimePeriodFrom to
            // TimePeriodTo from the settings.
            DateTime toDate = fromTime.HasValue ? fromTime.Value.AddDays(1) : s.TimePeriodTo;
            try
            {
                passes = PublicApi.Instance.GetPass(@event.UID, s.StationId, fromTime ?? s.TimePeriodFrom, toDate, s.Gpio);
                passes = passes.OrderBy(x => x.Time).ToList();
            }
            catch (Exception e)
            {
                // Any failure, including no event chosen yet, is logged and gives an empty list.
                log.Error(e);
            }
            return passes;
        }
        public Deltaker Contestant()
        {
            return contestant;
        }

        public Deltaker GetContestantByQuery(string query)
        {
            // The query is tried as a chip first. If that finds no contestant with a positive UID
            // and the text is a number, it is tried as a bib; the result is remembered for
            // Contestant.
            contestant = PublicApi.Instance.GetContestantByChip(@event.UID, query);
            if (contestant == null || contestant.UID <= 0)
            {
                int bib = 0;
                if (int.TryParse(query, out bib))
                {
                    contestant = PublicApi.Instance.GetContestantByBib(@event.UID, bib);
                }
            }
            return contestant;
        }
        public List<Arrangement> GetEvents()
        {
            List<Arrangement> events = new List<Arrangement>();
            if (UserId == 0) return events;
            try
            {

                // Only events from ten days back to four days ahead are requested.
                events = PublicApi.Instance.GetEventsByUser(DateTime.Now.AddDays(-10), DateTime.Now.AddDays(4)) ?? new List<Arrangement>();
                log.DebugFormat("Fetched {0} events for user {1}", events.Count, Username);
                if (events != null && events.Count > 0)
                {
                    events = events.OrderBy(x => x.Navn).ToList();
                }

                return events;
            }
            catch (Exception e)
            {
                log.Error(e);
            }

            return events;
        }
        public List<Common.Timing.Data.Stasjon> GetStations()
        {
            List<Common.Timing.Data.Stasjon> stasjoner = new List<Common.Timing.Data.Stasjon>();

            if (@event == null || @event.Stasjoner == null)
            {
                return stasjoner;
            }
            stasjoner = @event.Stasjoner.Select(s => s.Value).OrderBy(x => x.Navn).ToList();
            return stasjoner;
        }

        private void writeSettingsFile()
        {
            log.Debug("Writing the current EQ settings");
            
            Config.SetAppSetting<String>("eq_username",Username);
        }
        
        public void SetEvent(int id)
        {
            try
            {
                log.DebugFormat("Fetching the complete Event data for event {0}", id);
                @event = PublicApi.Instance.GetEvent(id);
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            // The ID is saved even when fetching the event failed; in that case the previously
            // selected event stays in memory.
            Config.SetAppSetting("eventid", id);
        }
    }
}
