/*
 * Tests KESReader's record parsing, its socket reading and day log, and its keepalive check.
 * parseLine is called directly with single records. The other tests go through KesLink, which
 * accepts the reader's TCP connection on loopback and sends raw text. The record helper subscribes
 * to each typed event, so a test sees which ones fired while every line also arrives on Data.
 */
using EQBiathlon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.Biathlon
{
    public class KESReaderTests
    {
        /// <summary>Subscribes to every KESReader event; each raised one is listed by name, each line goes to data.</summary>
        private static List<(string name, KESEventArgs args)> record(KESReader reader, List<string> data)
        {
            var events = new List<(string, KESEventArgs)>();
            reader.LaneBeginning += (s, e) => events.Add(("LaneBeginning", e));
            reader.ShootersNumber += (s, e) => events.Add(("ShootersNumber", e));
            reader.HitOrMiss += (s, e) => events.Add(("HitOrMiss", e));
            reader.Hit += (s, e) => events.Add(("Hit", e));
            reader.Leave += (s, e) => events.Add(("Leave", e));
            reader.Clear += (s, e) => events.Add(("Clear", e));
            reader.Stop += (s, e) => events.Add(("Stop", e));
            reader.Miss += (s, e) => events.Add(("Miss", e));
            reader.Data += (s, line) => data.Add(line);
            return events;
        }

        /// <summary>
        /// A record begins with its type digit and a two-digit lane. For example, "20207" is type
        /// 2, lane 02, number 07, and in "50200000010001" (type 5, lane 02) the last five digits
        /// 10001 are the flaps.
        /// </summary>
        [Theory]
        [InlineData("1120000001", "LaneBeginning", 12, 0, 1, "00000")]
        [InlineData("20207", "ShootersNumber", 2, 7, 0, "00000")]
        [InlineData("301", "HitOrMiss", 1, 0, 0, "00000")]
        [InlineData("40101111", "Hit", 1, 0, 0, "01111")]
        [InlineData("50200000010001", "Leave", 2, 0, 0, "10001")]
        [InlineData("601", "Clear", 1, 0, 0, "00000")]
        [InlineData("701", "Stop", 1, 0, 0, "00000")]
        [InlineData("90211111", "Miss", 2, 0, 0, "11111")]
        public void ParseLine_RaisesTheEventOfItsRecordType(string line, string name, int lane, int number, int pronestand, string flaps)
        {
            // A reader made without an address, used only to call parseLine.
            var reader = new KESReader();
            var data = new List<string>();
            var events = record(reader, data);

            reader.parseLine(line);

            // Data gets the raw line as well as the typed event.
            Assert.Equal(new[] { line }, data);
            // Exactly one typed event fires per line, and Assert.Single fails on none or several.
            var (raised, args) = Assert.Single(events);
            Assert.Equal(name, raised);
            Assert.Equal(lane, args.lane);
            Assert.Equal(number, args.number);
            Assert.Equal(pronestand, args.pronestand);
            Assert.Equal(flaps, args.flaps);
        }

        /// <summary>
        /// Each of these lines still reaches Data but raises no typed event: "1" is too short, lane
        /// 00 is refused, and X is not a record type.
        /// </summary>
        [Theory]
        [InlineData("8")]          // keepalive: no event
        [InlineData("1")]          // too short
        [InlineData("1000000000")] // lane 00
        [InlineData("X01")]        // unknown type
        public void ParseLine_KeepaliveAndBadLinesRaiseOnlyData(string line)
        {
            var reader = new KESReader();
            var data = new List<string>();
            var events = record(reader, data);

            reader.parseLine(line);

            Assert.Equal(new[] { line }, data);
            Assert.Empty(events);
        }

        [Fact]
        public void RecordSplitAcrossTwoReads_IsParsedWhenItsCrArrives()
        {
            var data = new List<string>();
            var hits = new List<KESEventArgs>();
            // The handlers are added inside the KesLink constructor before it accepts the
            // connection, so no record can arrive before they are in place.
            using (var link = new KesLink(r => { r.Data += (s, line) => data.Add(line); r.Hit += (s, e) => hits.Add(e); }))
            {
                link.Send("4010");
                // Without a CR the reader holds "4010" back, and nothing reaches Data within 300
                // ms.
                Assert.False(KesLink.WaitFor(() => data.Count > 0, 300));
                // The CR ends the record, so the two reads join into the single line "40101111".
                link.Send("1111\r");
                Assert.True(KesLink.WaitFor(() => hits.Count > 0, 2000));
            }
            Assert.Equal(new[] { "40101111" }, data);
            Assert.Equal("01111", Assert.Single(hits).flaps);
        }

        [Fact]
        public void EveryRecord_IsWrittenToTheDaysKesLogFile()
        {
            var data = new List<string>();
            string file;
            using (var link = new KesLink(r => r.Data += (s, line) => data.Add(line)))
            {
                // The day's log file lies under the fresh XDG_CONFIG_HOME that KesLink set, named
                // by today's date.
                file = Path.Combine(Environment.GetEnvironmentVariable("XDG_CONFIG_HOME"), "EQBiathlon", $"{DateTime.Today:yyyy-MM-dd}_KES.log");
                // Sends three records at once: a valid type 2, an unknown type and a keepalive.
                // All three are logged.
                link.Send("20112\rX01\r8\r");
                Assert.True(KesLink.WaitFor(() => data.Count == 3, 2000));
            }
            string[] lines;
            // FileShare.ReadWrite lets the file open even while the reader may still hold its own
            // handle.
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                lines = reader.ReadToEnd().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            }
            // Each log line starts with a time stamp. The first line is the start message, and the
            // rest are records in arrival order.
            Assert.EndsWith(": Started reading", lines[0]);
            // Cuts off the fixed-width "HH:mm:ss.fff: " prefix, 14 characters, so only the record
            // text is compared.
            Assert.Equal(new[] { "20112", "X01", "8" }, lines.Skip(1).Select(line => line.Substring("HH:mm:ss.fff: ".Length)));
        }

        [Fact]
        public void NoKeepAlive_IsRaisedAfterThreeSecondsWithoutARecord()
        {
            int warnings = 0;
            using (var link = new KesLink(r => r.NoKeepAlive += (s, e) => warnings++))
            {
                // The checker looks every 3 s from the start: records until 2.5 s keep the first
                // look quiet, and the silence after them brings the warning at the second.
                for (int i = 0; i < 6; i++)
                {
                    link.Send("8\r");
                    // A wait with an always-false condition is a 500 ms pause that still pumps
                    // messages, so six rounds send records over about 3 s.
                    KesLink.WaitFor(() => false, 500);
                }
                Assert.Equal(0, warnings);
                // The second check at about 6 s falls inside this 4.5 s wait.
                Assert.True(KesLink.WaitFor(() => warnings > 0, 4500));
            }
        }
    }
}
