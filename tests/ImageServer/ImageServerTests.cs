/*
 * ImageServer's jobs through its own classes as Program joins them (StandIns), then the rules they
 * rest on: GetImage's error texts, Connect's Basic path, GetPasses' window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Windows.Forms;
using ImageServer;
using ImageServer.Classes;
using ImageServer.Webservice;
using Common;
using Xunit;
using Image = ImageServer.Classes.Image;

namespace Tests.ImageServer
{
    /// <summary>
    /// The tests share Program.EQServer and Program.VastServer, so each test sets the event it
    /// needs rather than relying on another test's choice.
    /// </summary>
    public class ImageServerTests
    {
        private static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

        public ImageServerTests()
        {
            // xUnit builds a new instance for every test, so StandIns.Ensure runs before each one.
            StandIns.Ensure();
        }

        // Job 3: login with a kept token, the user's events, one chosen, its stations
        [Fact]
        public void LoginGivesTheUsersEventsAndTheChosenEventsStations()
        {
            var eq = new EQServer();
            // A refused login leaves no events rather than throwing.
            Assert.False(eq.Connect("demo", "wrong"));
            Assert.Empty(eq.GetEvents());

            Assert.True(eq.Connect("demo", "demo"));
            Assert.Equal(7, eq.UserId);
            Assert.NotNull(eq.ApiAccessToken);
            Assert.Equal(new[] { "Demo fellesstart", "Demo sprint" }, eq.GetEvents().Select(x => x.Navn));

            eq.SetEvent(101);
            Assert.Equal(101, eq.SelectedEvent().UID);
            Assert.Equal(new[] { "Mål", "Skytebane", "Start" }, eq.GetStations().Select(x => x.Navn));

            // an expired token is renewed by the timer (it checks every five seconds)
            var old = eq.ApiAccessToken;
            // Backdating the expiry makes the renewal timer replace the token. The loop polls
            // every 100 ms for up to 8 s, longer than one five-second check.
            eq.ApiAccessTokenExpires = DateTime.Now.AddSeconds(-1);
            var until = DateTime.Now.AddSeconds(8);
            while (eq.ApiAccessToken == old && DateTime.Now < until) System.Threading.Thread.Sleep(100);
            Assert.NotEqual(old, eq.ApiAccessToken);
            Assert.True(eq.ApiAccessTokenExpires > DateTime.Now);
        }

        // Job 4: a query is a chip first, then a bib
        [Theory]
        [InlineData("100003", 1003)]
        [InlineData("4", 1004)]
        [InlineData("999", 0)]
        [InlineData("nobody", 0)]
        public void ContestantIsFoundByChipThenBib(string query, int uid)
        {
            Program.EQServer.SetEvent(101);
            var contestant = Program.EQServer.GetContestantByQuery(query);
            // A chip match is tried first: "100003" is contestant 1003's chip, and "4" matches
            // only as bib 4. "999" and "nobody" match neither, which gives null and UID 0.
            Assert.Equal(uid, contestant?.UID ?? 0);
            // Contestant() returns exactly what the last query found, the same object, or null
            // when nothing matched.
            Assert.Same(contestant, Program.EQServer.Contestant());
        }

        // Jobs 5 and 8: a camera handler's passes become VAST frames in the queue, and the upload
        // posts them to the results API, counted
        [Fact]
        public void CameraHandlerPassesAreFetchedFromVastAndUploaded()
        {
            Program.EQServer.SetEvent(102);
            // Covers yesterday to today with GPIO on for event 102, station 1. Resolution 320x240
            // sets the size of the frames fetched from camera 3.
            var s = new Settings { CameraId = 3, StationId = 1, Gpio = true, TimePeriodFrom = Yesterday, TimePeriodTo = DateTime.Today, Offset = 250, Resolution = "320x240", EventId = 102 };
            int queued = 0, processed = 0;
            // The event args carry the queue length and the processed count.
            Program.VastServer.QueueChanged += (o, e) => queued = e.Data;
            Program.VastServer.UploadProcessed += (o, e) => processed = e.Data;

            // Handler 1 finds one pass in the window and queues one frame for it.
            Program.VastServer.StartHandler(1, s);
            Assert.Equal(1, queued);
            Assert.Equal(1, Program.VastServer.PendingCount());

            Program.VastServer.Upload();
            Assert.Equal(1, processed);
            Assert.Equal(0, Program.VastServer.PendingCount());
            // The stored name is the one Settings.GetName encodes for a pass at 11:00 yesterday,
            // user 7, camera 3.
            var name = s.GetName(Yesterday.AddHours(11), 7, 3);
            using (var frame = System.Drawing.Image.FromFile(Path.Combine(ResultsStandIn.PhotoDir, name)))
            {
                Assert.Equal(320, frame.Width);
            }
            // StandIns.Stored reads the metadata kept with the photo, and the event id comes from
            // the settings.
            Assert.Equal(102, (int)StandIns.Stored(name)["EventId"]);
        }

        // Job 6: chosen files get encoded names and go up with their own bytes
        [Fact]
        public void ChosenFilesAreUploadedUnderEncodedNames()
        {
            Program.EQServer.SetEvent(101);
            // A unique temp folder keeps this file apart from other runs.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "imageserver-files-" + Guid.NewGuid().ToString("N"))).FullName;
            var file = Path.Combine(dir, "finish.jpg");
            // The file's content is a real camera 4 frame, so the upload carries image bytes.
            File.WriteAllBytes(file, Program.VastServer.GetImage(DateTime.Now.AddHours(-1), 4, "640x480"));
            var s = new Settings { StationId = 3, EventId = 101 };

            // The file list for handler 5 lives on the shared VastServer, so clearing it first
            // means only this file is sent.
            Program.VastServer.ClearFiles(5);
            Program.VastServer.AddFiles(5, new List<Image> { new Image { Name = file, Time = File.GetLastWriteTime(file) } });
            Program.VastServer.StartHandler(5, s);
            Program.VastServer.Upload();

            // This GetName overload takes the file path in place of a camera id, and the file's
            // last write time as the moment.
            var name = s.GetName(File.GetLastWriteTime(file), 7, file);
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Path.Combine(ResultsStandIn.PhotoDir, name)));
            Assert.Equal(3, (int)StandIns.Stored(name)["StationId"]);
        }

        // Job 7: one frame for the chosen contestant; ImageUpload.Post reads back what
        // Settings.GetName encoded
        [Fact]
        public void PhotoGoesUpWithTheContestant()
        {
            Program.EQServer.SetEvent(101);
            var contestant = Program.EQServer.GetContestantByQuery("100001");
            var time = DateTime.Now.AddMinutes(-5);
            var s = new Settings { CameraId = 2, StationId = 3, EventId = 101, Contestant = contestant };

            // A first image with 50 zero bytes and no name is turned away, so nothing is queued.
            s.Image = new Image { Data = new byte[50] };
            Program.VastServer.StartHandler(6, s);
            Assert.Equal(0, Program.VastServer.PendingCount());

            // The second image is a real camera 2 frame named by GetName with the user's id, in
            // the form Post decodes.
            s.Image = new Image { Data = Program.VastServer.GetImage(time, 2), Name = s.GetName(time, Program.EQServer.UserId, 2) };
            Program.VastServer.StartHandler(6, s);
            Program.VastServer.Upload();

            var stored = StandIns.Stored(s.Image.Name);
            // 1001 is the contestant found by chip 100001, and the other fields come from the
            // settings and the name.
            Assert.Equal(1001, (int)stored["DeltakerUID"]);
            Assert.Equal(101, (int)stored["EventId"]);
            Assert.Equal(3, (int)stored["StationId"]);
            Assert.Equal(7, (int)stored["UserId"]);
            // The stored time must match the moment given to GetName down to the millisecond.
            Assert.Equal(time.ToString("yyyy-MM-dd HH:mm:ss.fff"), ((DateTime)stored["Time"]).ToString("yyyy-MM-dd HH:mm:ss.fff"));
            Assert.Equal(s.Image.Data, File.ReadAllBytes(Path.Combine(ResultsStandIn.PhotoDir, s.Image.Name)));
        }

        // Jobs 8 and 9: a failed upload lands in the failed folder; the Failed files window's
        // Upload all posts it again and deletes it
        [Fact]
        public void FailedUploadIsKeptAndGoesThroughFromFailedFiles()
        {
            // The failed folder comes from the app settings. It is removed first so the later
            // listing holds only this file.
            var failedDir = Config.GetAppSetting("faileduploads", "");
            if (Directory.Exists(failedDir)) Directory.Delete(failedDir, true);
            var s = new Settings { CameraId = 1, StationId = 2, EventId = 101 };
            var time = DateTime.Now.AddMinutes(-7);
            s.Image = new Image { Data = Program.VastServer.GetImage(time, 1), Name = s.GetName(time, 7, 1) };
            var messages = new List<string>();
            Program.VastServer.Failed += (o, e) => messages.Add(e.Data);
            // The real token is saved here and restored in finally, because EQServer is shared
            // with the other tests.
            var token = Program.EQServer.ApiAccessToken;
            try
            {
                // A token the results API refuses makes the post fail.
                Program.EQServer.ApiAccessToken = "expired";
                Program.VastServer.StartHandler(6, s);
                Program.VastServer.Upload();
            }
            finally
            {
                Program.EQServer.ApiAccessToken = token;
            }
            var failed = Path.Combine(failedDir, s.Image.Name);
            Assert.Equal(s.Image.Data, File.ReadAllBytes(failed));
            // Exactly one Failed message arrives, and it names the file.
            Assert.Contains(s.Image.Name, Assert.Single(messages));
            Assert.False(File.Exists(Path.Combine(ResultsStandIn.PhotoDir, s.Image.Name)));

            using (var window = new FailedFiles())
            {
                window.Show();
                // Lets the shown window process its pending messages before the list is read.
                Application.DoEvents();
                var list = (ListView)window.Controls.Find("lvFailedFiles", true)[0];
                Assert.Equal(s.Image.Name, list.Items.Cast<ListViewItem>().Single().Text);
                ((Button)window.Controls.Find("btnFailedUpload", true)[0]).PerformClick();
                // Upload all empties the list. Afterwards the file is gone from the failed folder
                // and present in the photo folder.
                Assert.Empty(list.Items);
            }
            Assert.False(File.Exists(failed));
            Assert.Equal(s.Image.Data, File.ReadAllBytes(Path.Combine(ResultsStandIn.PhotoDir, s.Image.Name)));
        }

        // Job 1: the status check starts the web service; a refused VAST login shows IP, user and
        // password, and Connect saves them (read back from the user's settings file) and goes on
        [Fact]
        public void StatusCheckAsksForTheVastUserAndConnectSavesIt()
        {
            var settings = global::ImageServer.Properties.Settings.Default;
            // StartVast sets the password the VAST server accepts. Setting VastServer's password
            // to the default makes the first login fail.
            StandIns.StartVast("secret");
            Program.VastServer.password = "admin"; // the default, which this stand-in refuses
            try
            {
                using (var window = new InitializeWindow())
                {
                    int ticks = 0;
                    // A WinForms timer ticks on the UI thread while ShowDialog runs its loop:
                    // every 200 ms, for at most 100 ticks, about 20 s.
                    var timer = new Timer { Interval = 200 };
                    timer.Tick += (o, e) =>
                    {
                        var password = window.Controls.Find("tbVastPassword", true)[0];
                        if (++ticks > 100)
                        {
                            window.Close(); // a window that never goes on fails the test
                        }
                        else if (password.Visible && password.Text != "secret")
                        {
                            // The Text check above keeps the connect button from being clicked
                            // again on later ticks.
                            password.Text = "secret";
                            ((Button)window.Controls.Find("bVastConnect", true)[0]).PerformClick();
                        }
                    };
                    timer.Start();
                    // ShowDialog returns only when the window closes, and OK means the status
                    // check went on after connecting.
                    var result = window.ShowDialog();
                    timer.Stop();
                    Assert.Equal(DialogResult.OK, result);
                }
                // The status check opened the web service host, which is closed once its state is
                // confirmed.
                Assert.Equal(CommunicationState.Opened, Program.WebServiceHost.State);
                Program.WebServiceHost.Close();
                Assert.Equal(VastStatus.CONNECTEDBASIC, Program.VastServer.Status);
                // Reload reads the saved user settings back, which shows Connect saved the
                // password rather than only setting it in memory.
                settings.Reload();
                Assert.Equal("secret", settings.vastpassword);
            }
            finally
            {
                // the next run's VastServer starts from the default again
                settings.vastpassword = "admin";
                settings.Save();
                // Restores the VAST server's accepted password to the default along with the saved
                // setting.
                StandIns.StartVast("admin");
            }
        }

        // Job 2: the web endpoint answers the frame as JPEG, or a 400x250 picture with the error
        [Fact]
        public void WebEndpointAnswersFrameOrErrorPicture()
        {
            // The host is built here on port 8282, with InstanceServiceBehavior supplying a new
            // WebService.
            var host = new WebServiceHost(typeof(WebService), new Uri("http://127.0.0.1:8282/"));
            host.AddServiceEndpoint(typeof(IService), new WebHttpBinding(), "");
            host.Description.Behaviors.Add(new InstanceServiceBehavior(() => new WebService()));
            host.Open();
            try
            {
                var time = DateTime.Now.AddHours(-1).ToString("yyyy-MM-ddTHH:mm:ss");
                using (var client = new WebClient())
                {
                    // The time in the path is an hour back with no fraction, and res chooses the
                    // frame size.
                    var frame = client.DownloadData($"http://127.0.0.1:8282/Camera/2/{time}?res=320x240");
                    Assert.Equal("image/jpeg", client.ResponseHeaders["Content-Type"]);
                    AssertJpeg(frame, 320, 240);
                    // Camera 9 does not exist and "x" is not a camera number. Both still answer
                    // with the 400x250 error picture instead of failing the request.
                    AssertJpeg(client.DownloadData($"http://127.0.0.1:8282/Camera/9/{time}"), 400, 250);
                    AssertJpeg(client.DownloadData($"http://127.0.0.1:8282/Camera/x/{time}"), 400, 250);
                }
            }
            finally
            {
                host.Close();
            }
        }

        private static void AssertJpeg(byte[] data, int width, int height)
        {
            using (var picture = System.Drawing.Image.FromStream(new MemoryStream(data)))
            {
                // The format is checked by its GUID, so the bytes must decode as a JPEG and not
                // just be labelled as one.
                Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, picture.RawFormat.Guid);
                Assert.Equal(new System.Drawing.Size(width, height), picture.Size);
            }
        }

        // GetImage reads the VAST server's short error texts
        [Theory]
        [InlineData(9, -1.0, "Camera does not exist!")]
        [InlineData(1, -24 * 365 * 10.0, "Camera has no data for this time!")]
        [InlineData(1, 1.0, "Camera has no data for this time. Could it be in the future?")]
        public void GetImageReadsTheErrorTexts(int camera, double hours, string error)
        {
            // Assert.Throws passes only for exactly Exception, and the message must equal the VAST
            // text. Camera 9 is unknown, ten years back has no data, and an hour ahead is in the
            // future.
            var ex = Assert.Throws<Exception>(() => Program.VastServer.GetImage(DateTime.Now.AddHours(hours), camera));
            Assert.Equal(error, ex.Message);
        }

        // Connect: Digest is refused, Basic with the right user connects; a wrong user is
        // INVALIDUSER and no server NOTFOUND
        [Fact]
        public void ConnectFindsTheBasicPath()
        {
            // The shared VastServer, with its current settings, ends on the Basic path.
            Assert.Equal(VastStatus.CONNECTEDBASIC, Program.VastServer.Connect());

            // A wrong password is refused, and GetImage then throws.
            var wrong = new VastServer { password = "wrong" };
            Assert.Equal(VastStatus.INVALIDUSER, wrong.Connect());
            Assert.Throws<Exception>(() => wrong.GetImage(DateTime.Now.AddHours(-1), 1));

            // An address where no VAST server answers gives NOTFOUND.
            Assert.Equal(VastStatus.NOTFOUND, new VastServer { ipAddress = "127.0.0.2" }.Connect());
        }

        // GetPasses: the settings' period, or from a resume time one day on; GPIO or not
        [Fact]
        public void GetPassesTakesTheSettingsWindowOrTheResumeTime()
        {
            Program.EQServer.SetEvent(101);
            // The period runs from 00:00 to 12:00 today, for station 1 of event 101 with GPIO on.
            var s = new Settings { StationId = 1, Gpio = true, TimePeriodFrom = DateTime.Today, TimePeriodTo = DateTime.Today.AddHours(12) };
            Func<DateTime?, IEnumerable<string>> times = from => Program.EQServer.GetPasses(s, from).Select(p => p.Time.ToString("HH:mm:ss"));

            // Without a resume time only passes inside the period come back, 08:00 and 10:00:30;
            // 18:00 lies after 12:00.
            Assert.Equal(new[] { "08:00:00", "10:00:30" }, times(null));
            // From a 09:00 resume the window runs a day on, so 10:00:30 and 18:00 come back and
            // 08:00 does not.
            Assert.Equal(new[] { "10:00:30", "18:00:00" }, times(DateTime.Today.AddHours(9)));
            s.Gpio = false;
            // With GPIO off the only pass in the period is 10:00. The 12:30 pass seen in
            // PublicApi's test for the same station falls after 12:00.
            Assert.Equal(new[] { "10:00:00" }, times(null));
            // A new EQServer with no event chosen returns no passes rather than throwing.
            Assert.Empty(new EQServer().GetPasses(s));
        }
    }
}
