/*
 * Runs EQBiathlon's start path and main window against live peers. First, Program.Main runs while
 * a watcher thread answers the new-version prompt and then closes the main window. Second, Form1
 * connects over TCP to a KesServer that plays a modified copy of the two-lane sample, and the test
 * checks the lanes table and the record list the window builds from it. The control helper finds
 * controls by name anywhere in a form's tree.
 */
using Stubs.Kes;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Tests.Biathlon
{
    public class EQBiathlonForm1Tests
    {
        /// <summary>
        /// Find searches child controls recursively. Single throws when the name matches none or
        /// several, so a renamed control fails at once.
        /// </summary>
        private static T control<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        // At start a newer version on the version server is offered over the main window
        [Fact]
        public void Start_OffersTheNewerVersion()
        {
            ResultsStandIn.Ensure();
            // Set by the watcher thread and asserted by the test thread after the watcher has
            // ended.
            Form prompt = null;
            // Watches from another thread: the prompt comes from the program's own worker thread
            var watcher = Task.Run(delegate
            {
                EQBiathlon.Form1 main = null;
                // Polls every 100 ms for up to 100 rounds, about 10 s, until both windows are
                // open.
                for (int i = 0; i < 100 && (main == null || prompt == null); i++)
                {
                    Thread.Sleep(100);
                    var forms = Application.OpenForms.Cast<Form>().ToList();
                    prompt = prompt ?? forms.FirstOrDefault(f => f.Text == "New version");
                    main = main ?? forms.OfType<EQBiathlon.Form1>().FirstOrDefault();
                }
                // BeginInvoke runs the answer on the thread that owns the prompt, and No declines
                // the newer version.
                prompt?.BeginInvoke(new Action(() => prompt.DialogResult = DialogResult.No));
                // the main window closes once the prompt has gone: Mono leaves it disabled until then
                for (int i = 0; i < 50 && Application.OpenForms.Cast<Form>().Contains(prompt); i++)
                {
                    Thread.Sleep(100);
                }
                // Closing the main window is what lets the Main call below return.
                main?.BeginInvoke(new Action(main.Close));
            });
            // Main is private and static, so it is called through reflection. It runs on the test
            // thread while the watcher works.
            typeof(EQBiathlon.Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            watcher.Wait();
            // Fails if no window titled "New version" appeared within the polling time.
            Assert.NotNull(prompt);
        }

        // The sample with a type 3 record after lane 1's shots, which takes its last shot back
        [Fact]
        public void Form1_ShowsTheLanesOfThePlayedSample()
        {
            // Gives this test its own KES log folder, so the reader's day file starts empty.
            KesLink.UseFreshLogFolder();
            var records = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "two-lanes.txt")).ToList();
            // Puts a type 3 record for lane 1, "301", before lane 1's leave record
            // "50100000000001". This takes one of lane 1's shots back before the lane leaves.
            records.Insert(records.IndexOf("50100000000001"), "301");
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, records);
            var kes = new KesServer(file, 0, 100);
            kes.Start();
            var form = new EQBiathlon.Form1();
            try
            {
                form.Show();
                var address = control<TextBox>(form, "txtAddress");
                var connect = control<Button>(form, "btnConnect");
                // an empty address (neither COMx nor host:port) starts no reader
                connect.PerformClick();
                // Both controls stay enabled and the label asks for an address, which shows no
                // reader was started.
                Assert.True(address.Enabled && connect.Enabled);
                Assert.Equal("Enter COMx or host:port", control<Label>(form, "lblKeepAlive").Text);
                // Points at the KesServer's port on loopback.
                address.Text = "127.0.0.1:" + kes.Port;
                connect.PerformClick();
                var lanes = control<ListView>(form, "lvLanes");
                // Gives the texts of one lane row's columns.
                string[] row(int i) => lanes.Items[i].SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray();

                // Waits up to 10 s until two lane rows exist and both have their sixth column
                // filled.
                Assert.True(KesLink.WaitFor(() => lanes.Items.Count == 2 && row(0)[5] != "" && row(1)[5] != "", 10000));
                // Lane 1 shows 4 shots with flaps 11110, because the inserted type 3 record took
                // one shot back. Lane 2 shows standing with 5 shots and flaps 01110.
                Assert.Equal(new[] { "1", "12", "Prone", "4", "11110" }, row(0).Take(5));
                Assert.Equal(new[] { "2", "7", "Standing", "5", "01110" }, row(1).Take(5));
                // Keepalive lines "8" are left out of the count, and the sample's 17 other records
                // all reach the list.
                Assert.Equal(17, control<ListBox>(form, "lstRecords").Items.Cast<string>().Count(line => line != "8"));
            }
            finally
            {
                form.Close();
                kes.Stop();
            }
        }
    }
}
