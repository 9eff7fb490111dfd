/*
 * The main window: login to the results service with its events and stations, contestant lookup,
 * the camera handlers 1-4, the file handler 5, the photo handler 6 and the upload status. A
 * background thread keeps the upload of VastServer's queue running while the program runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ImageServer.Classes;
using log4net;

namespace ImageServer
{
    public partial class MainWindow : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MainWindow));
        /// <summary>
        /// Set and started once in MainWindow_Load. As a background thread it does not keep the
        /// process alive after the window closes.
        /// </summary>
        private Thread uploadThread;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void MainWindow_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("ImageServer - {0}", Constants.Version);
            tbUsername.Text = Program.EQServer.Username;
            // Index 0 is handler 1; bStart_Click and bStop_Click add one to the index.
            cbHandler.SelectedIndex = 0;
            // The default period runs from midnight today to the moment the window loads, and the
            // photo time is one minute before that.
            dtpFrom.Value = DateTime.Today;
            dtpTo.Value = DateTime.Now;
            dtpPhoto.Value = DateTime.Now.AddMinutes(-1);

            // Each handler goes through onUi, so the labels are set on the window's thread
            // whichever thread raises the event. Each one also recounts the pending uploads.
            Program.VastServer.QueueChanged += (s, a) => onUi(() => { lQueued.Text = "Queued: " + a.Data; showPending(); });
            Program.VastServer.UploadProcessed += (s, a) => onUi(() => { lProcessed.Text = "Processed: " + a.Data; showPending(); });
            Program.VastServer.Failed += (s, a) => onUi(() => { showMessage(a.Data); showPending(); });

            uploadThread = new Thread(uploadLoop) { IsBackground = true, Name = "Upload" };
            uploadThread.Start();
        }

        /// <summary>
        /// Runs until the process ends. A thrown exception is only logged, so one failed Upload
        /// does not end the thread. The one-second pause follows every round, whether it succeeded
        /// or failed.
        /// </summary>
        private void uploadLoop()
        {
            while (true)
            {
                try
                {
                    Program.VastServer.Upload();
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                }
                Thread.Sleep(1000);
            }
        }

        private void onUi(Action action)
        {
            // BeginInvoke queues the action and returns without waiting. The action is skipped
            // once the window is disposed.
            if (!IsDisposed) BeginInvoke(action);
        }

        private void showPending()
        {
            lPending.Text = "Pending: " + Program.VastServer.PendingCount();
        }

        private void showMessage(string message)
        {
            lbMessages.Items.Add(string.Format("{0:HH:mm:ss} {1}", DateTime.Now, message));
            // Scrolls so that the newest message stays in view.
            lbMessages.TopIndex = lbMessages.Items.Count - 1;
        }

        /// <summary>
        /// The settings of a handler from what the window shows
        /// </summary>
        private Settings settings()
        {
            // With no station or no event selected, StationId or EventId becomes 0. CameraId is at
            // least 1, and Offset lies within ±100000 by the ranges of the up-down controls.
            var station = cbStations.SelectedItem as Common.Timing.Data.Stasjon;
            var selectedEvent = Program.EQServer.SelectedEvent();
            return new Settings()
            {
                CameraId = (int)nudCameraId.Value,
                StationId = station != null ? station.UID : 0,
                Gpio = cbGpio.Checked,
                Autoupload = cbAutoupload.Checked,
                TimePeriodFrom = dtpFrom.Value,
                TimePeriodTo = dtpTo.Value,
                Offset = (long)nudOffset.Value,
                Resolution = tbResolution.Text,
                EventId = selectedEvent != null ? selectedEvent.UID : 0,
                Contestant = Program.EQServer.Contestant()
            };
        }

        private void bLogin_Click(object sender, EventArgs e)
        {
            // A failed login leaves the event and station lists as they were.
            if (!Program.EQServer.Connect(tbUsername.Text, tbPassword.Text))
            {
                lLoginStatus.Text = "Login failed";
                return;
            }
            lLoginStatus.Text = "Logged in as " + Program.EQServer.Username;
            cbEvents.DisplayMember = "Navn";
            // Stations are loaded only through cbEvents_SelectedIndexChanged, once an event is
            // selected in this list.
            cbEvents.DataSource = Program.EQServer.GetEvents();
        }

        private void cbEvents_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selected = cbEvents.SelectedItem as Common.Timing.Arrangement;
            // Returns early when nothing is selected or the item is not a
            // Common.Timing.Arrangement, so the service's event and the stations stay as they
            // were.
            if (selected == null) return;
            Program.EQServer.SetEvent(selected.UID);
            cbStations.DisplayMember = "Navn";
            cbStations.DataSource = Program.EQServer.GetStations();
        }

        private void bFind_Click(object sender, EventArgs e)
        {
            try
            {
                var contestant = Program.EQServer.GetContestantByQuery(tbQuery.Text);
                // A contestant counts as found only with a UID above 0. For example, null or UID 0
                // shows "No contestant found", and so does any exception.
                lContestant.Text = contestant != null && contestant.UID > 0
                    ? string.Format("{0} {1} {2}, {3} (UID {4})", contestant.Startnummer, contestant.Fornavn, contestant.Etternavn, contestant.Klubb, contestant.UID)
                    : "No contestant found";
            }
            catch (Exception ex)
            {
                log.Error(ex);
                lContestant.Text = "No contestant found";
            }
        }

        private void bStart_Click(object sender, EventArgs e)
        {
            // A SelectedIndex of 0–3 gives handler 1–4. Stopping first makes Start restart a
            // running handler with the current settings.
            int id = cbHandler.SelectedIndex + 1;
            Program.VastServer.StopHandler(id);
            Program.VastServer.StartHandler(id, settings());
            showMessage(string.Format("Camera handler {0} started", id));
        }

        private void bStop_Click(object sender, EventArgs e)
        {
            int id = cbHandler.SelectedIndex + 1;
            Program.VastServer.StopHandler(id);
            showMessage(string.Format("Camera handler {0} stopped", id));
        }

        private void bFiles_Click(object sender, EventArgs e)
        {
            if (ofdFiles.ShowDialog(this) != DialogResult.OK) return;
            // Each file's time is its last write time on disk. Clearing handler 5 first means only
            // this selection is added, and the dialog being cancelled changes nothing.
            var files = ofdFiles.FileNames.Select(f => new Image() { Name = f, Time = File.GetLastWriteTime(f) }).ToList();
            Program.VastServer.ClearFiles(5);
            Program.VastServer.AddFiles(5, files);
            Program.VastServer.StartHandler(5, settings());
            showMessage(string.Format("{0} files added", files.Count));
        }

        private void bPhoto_Click(object sender, EventArgs e)
        {
            // The photo goes to handler 6 with the settings the window shows, plus one image taken
            // at the chosen time. If fetching the image or building its name throws, handler 6 is
            // not started and the message is shown.
            var s = settings();
            DateTime time = dtpPhoto.Value;
            try
            {
                s.Image = new Image()
                {
                    Data = Program.VastServer.GetImage(time, s.CameraId, s.Resolution),
                    Name = s.GetName(time, Program.EQServer.UserId, s.CameraId),
                    CameraId = s.CameraId,
                    Resolution = s.Resolution,
                    Time = time
                };
                Program.VastServer.StartHandler(6, s);
                showMessage(string.Format("Photo of camera {0} at {1:HH:mm:ss} added", s.CameraId, time));
            }
            catch (Exception ex)
            {
                log.Error(ex);
                showMessage(ex.Message);
            }
        }

        private void bFailedFiles_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once its modal ShowDialog returns.
            using (var failedFiles = new FailedFiles())
            {
                failedFiles.ShowDialog(this);
            }
        }
    }
}
