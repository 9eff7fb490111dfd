/*
 * Checks PublicApi's calls against ResultsStandIn: login and key, events, passes, contestants and
 * photo upload. Each test first calls ResultsStandIn.Ensure. loggedIn then logs in and sets the
 * key as the "apikey" header on the shared PublicApi.Instance, so the test's later calls carry it.
 * The expected values come from the data ResultsStandIn serves: user 7, events 101 and 102, and
 * contestant 1002.
 */
using Common.DAO;
using Common.Timing;
using EQ.Data;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Common
{
    /// <summary>
    /// PublicApi's calls as the programs make them, against the results stand-in.
    /// </summary>
    public class PublicApiTests
    {
        /// <summary>
        /// Gets a key for the demo user and sets it as the "apikey" header on PublicApi.Instance,
        /// which each test then calls through.
        /// </summary>
        private static PublicApi loggedIn()
        {
            ResultsStandIn.Ensure();
            var access = PublicApi.Instance.GetApiAccess(new UserLogin { Username = "demo", Password = "demo" });
            PublicApi.Instance.SetHeader("apikey", access.Header);
            return PublicApi.Instance;
        }

        [Fact]
        public void LoginGivesUserIdAndKey()
        {
            ResultsStandIn.Ensure();
            // The right password gives the demo user's id 7, the same user id that the photo
            // upload below and ImageServer's tests use.
            Assert.Equal(7, PublicApi.Instance.GetUserId("demo", "demo"));
            var access = PublicApi.Instance.GetApiAccess(new UserLogin { Username = "demo", Password = "demo" });
            Assert.False(string.IsNullOrEmpty(access.Header));
            // The key must still be valid, so ValidTo lies after the current time.
            Assert.True(access.ValidTo > DateTime.Now);
        }

        [Fact]
        public void RefusedLoginAndCallWithoutKey()
        {
            ResultsStandIn.Ensure();
            // A wrong password fails in two different ways: GetApiAccess gives a null access
            // object, while GetUserId throws.
            Assert.Null(PublicApi.Instance.GetApiAccess(new UserLogin { Username = "demo", Password = "wrong" }));
            Assert.ThrowsAny<Exception>(() => PublicApi.Instance.GetUserId("demo", "wrong"));
            // A separate client with no key header set must have its GetEvent call fail.
            var withoutKey = new PublicAPIWithoutSystemWeb("http://127.0.0.1:5181/Api/");
            Assert.ThrowsAny<Exception>(() => withoutKey.GetEvent(101));
        }

        [Fact]
        public void EventsOfTheUserAndOneEventWithStations()
        {
            var api = loggedIn();
            // A window from ten days back to four days ahead holds both of the user's events. The
            // ids are sorted so the test does not rely on the order they are returned in.
            var events = api.GetEventsByUser(DateTime.Now.AddDays(-10), DateTime.Now.AddDays(4));
            Assert.Equal(new[] { 101, 102 }, events.Select(e => e.UID).OrderBy(id => id));
            var @event = api.GetEvent(101);
            Assert.Equal("Demo sprint", @event.Navn);
            // Stasjoner is indexed from zero, so [2] is the third of the three stations.
            Assert.Equal("Skytebane", @event.Stasjoner[2].Navn);
            Assert.Equal(3, @event.Stasjoner.Count);
        }

        [Fact]
        public void PassesFilteredByStationPeriodAndGpio()
        {
            var api = loggedIn();
            // The window runs from 09:00 to 19:00 today, and passes are compared by time.
            var from = DateTime.Today.AddHours(9);
            var to = DateTime.Today.AddHours(19);
            // With gpio true, station 1 gives 10:00:30 and 18:00. With false it gives 10:00 and
            // 12:30, so the flag selects a different set of passes.
            Assert.Equal(new[] { from.AddHours(1).AddSeconds(30), to.AddHours(-1) }, api.GetPass(101, 1, from, to, true).Select(p => p.Time));
            Assert.Equal(new[] { from.AddHours(1), from.AddHours(3.5) }, api.GetPass(101, 1, from, to, false).Select(p => p.Time));
            // resumed 1 ms after a pass, that pass is not given again
            Assert.Equal(new[] { to.AddHours(-1) }, api.GetPass(101, 1, from.AddHours(1).AddSeconds(30).AddMilliseconds(1), to, true).Select(p => p.Time));
        }

        [Fact]
        public void ContestantByChipAndByBib()
        {
            var api = loggedIn();
            // Chip "100002" finds contestant 1002 and bib 3 finds a contestant by bib. An unknown
            // bib 99 gives null instead of throwing.
            Assert.Equal(1002, api.GetContestantByChip(101, "100002").UID);
            Assert.Equal("Ingrid", api.GetContestantByBib(101, 3).Fornavn);
            Assert.Null(api.GetContestantByBib(101, 99));
        }

        [Fact]
        public void PhotoIsStored()
        {
            var api = loggedIn();
            // Requests a second key to pass to PostContestantPhoto explicitly, since that call
            // takes the key as an argument besides the header.
            var key = api.GetApiAccess(new UserLogin { Username = "demo", Password = "demo" }).Header;
            var data = new byte[] { 1, 2, 3 };
            // Event 101, user 7 and contestant 1002 match the values used above, and the byte
            // count is given as data.Length.
            Assert.True(api.PostContestantPhoto(data, key, 101, 2, DateTime.Now, "photo_test.jpg", data.Length, 7, 1002));
            // The bytes are stored under the given name in ResultsStandIn.PhotoDir, with a .json
            // file next to them that records the contestant UID.
            Assert.Equal(data, File.ReadAllBytes(Path.Combine(ResultsStandIn.PhotoDir, "photo_test.jpg")));
            Assert.Contains("1002", File.ReadAllText(Path.Combine(ResultsStandIn.PhotoDir, "photo_test.jpg.json")));
        }
    }
}
