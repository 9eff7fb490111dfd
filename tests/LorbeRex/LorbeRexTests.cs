using Common.DAO;
using Common.Timing;
using LorbeRex;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.LorbeRex
{
    /// <summary>
    /// DiplomaPrint against the results stand-in: the start, the login and the diploma page.
    /// </summary>
    public class LorbeRexTests
    {
        private static LoginForm login(string username, string password)
        {
            ResultsStandIn.Ensure();
            // Clearing both the client and ApiAccess stops a key from an earlier test carrying
            // over, which matters because the refused-login test asserts that ApiAccess stays
            // null.
            PublicAPIWithoutSystemWeb.Instance = null; // a fresh client without a key
            Program.ApiAccess = null;
            var f = new LoginForm();
            f.Show();
            f.tbUsername.Text = username;
            f.tbPassword.Text = password;
            // PerformClick runs the OK handler synchronously, so when this returns, DialogResult
            // is OK for an accepted login and None for a refused one.
            f.bOK.PerformClick();
            return f;
        }

        private static Form1 mainWindow()
        {
            // The login form is needed only because it sets the key, so it is disposed straight
            // away.
            login("demo", "demo").Dispose();
            var f = new Form1();
            f.Show();
            // Single throws unless demo's event list contains event 101 exactly once.
            f.cbEvents.SelectedItem = ((List<Arrangement>)f.cbEvents.DataSource).Single(a => a.UID == 101);
            return f;
        }

        // The page as PNG bytes, drawn through a preview controller.
        private static byte[] preview(Form1 f)
        {
            var controller = new PreviewPrintController();
            f.printDocument1.PrintController = controller;
            // With a PreviewPrintController, Print draws into page images instead of sending the
            // job to a printer.
            f.printDocument1.Print();
            var pages = controller.GetPreviewPageInfo();
            Assert.Single(pages);
            using (var png = new MemoryStream())
            {
                // Turning the page into PNG bytes lets Assert.Equal and Assert.NotEqual compare
                // two pages byte for byte.
                pages[0].Image.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        [Fact]
        public void FirstRunClearsTheUpgradeFlagAndOffersTheNewVersion()
        {
            ResultsStandIn.Ensure();
            // Setting the flag makes Main take its upgrade path on this run.
            global::LorbeRex.Properties.Settings.Default.UpgradeRequired = true;
            Form prompt = null;
            int ticks = 0;
            bool answered = false;
            // A Windows Forms timer ticks on the UI thread while Main's message loop runs, so it
            // can act on the modal dialogs that Main opens.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var forms = Application.OpenForms.Cast<Form>().ToList();
                prompt = prompt ?? forms.FirstOrDefault(f => f.Text == "New version");
                var loginForm = forms.OfType<LoginForm>().FirstOrDefault();
                // The handler waits for the login form, then waits up to 100 ticks (about 10 s)
                // for the prompt; after that it carries on without one, and Assert.NotNull fails.
                if (loginForm == null || (prompt == null && ++ticks <= 100))
                    return;
                if (prompt != null && !answered)
                {
                    answered = true;
                    // BeginInvoke queues the No answer on the prompt rather than closing it from
                    // inside this tick.
                    prompt.BeginInvoke(new Action(() => prompt.DialogResult = DialogResult.No));
                }
                // the login closes once the prompt has gone: Mono leaves it disabled until then
                if (forms.Contains(prompt) && ++ticks <= 150)
                    return;
                timer.Stop();
                loginForm.DialogResult = DialogResult.Cancel; // the program ends without a login
            };
            timer.Start();
            // Main is non-public and takes no arguments; the call blocks until the program's
            // message loop ends.
            typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

            Assert.NotNull(prompt);
            Assert.False(global::LorbeRex.Properties.Settings.Default.UpgradeRequired);
        }

        [Fact]
        public void LoginAcceptedSetsTheKeyForLaterCalls()
        {
            using (var f = login("demo", "demo"))
            {
                Assert.Equal(DialogResult.OK, f.DialogResult);
                Assert.False(string.IsNullOrEmpty(Program.ApiAccess.Header));
                // the stand-in answers 401 to a call without the apikey header
                Assert.NotEmpty(PublicApi.Instance.GetEventsByUser(DateTime.Today.AddDays(-1), DateTime.Today));
            }
        }

        [Fact]
        public void LoginRefusedKeepsTheFormOpen()
        {
            using (var f = login("demo", "wrong"))
            {
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.True(f.Visible);
                Assert.Equal("Login failed", f.lStatus.Text);
                Assert.Null(Program.ApiAccess);
            }
        }

        [Fact]
        public void MainWindowListsTheUsersEventsAndSaysWhenNoContestantHasTheBib()
        {
            using (var f = mainWindow())
            {
                // Event 201 belongs to user "other", so only demo's two events are listed; sorting
                // makes the check independent of list order.
                Assert.Equal(new[] { 101, 102 }, ((List<Arrangement>)f.cbEvents.DataSource).Select(a => a.UID).OrderBy(id => id));
                f.nudBib.Value = 99;
                f.bPrint.PerformClick();
                Assert.Equal("No contestant with bib 99", f.lStatus.Text);
                Assert.Null(f.deltaker);

                // a key the API doesn't know: the status line says so and the window stays open
                PublicApi.Instance.SetHeader("apikey", "unknown");
                f.nudBib.Value = 2;
                f.bPrint.PerformClick();
                Assert.StartsWith("Could not get bib 2", f.lStatus.Text);
                Assert.True(f.Visible);
            }
        }

        [Fact]
        public void DiplomaPageShowsTheEventAndTheContestant()
        {
            using (var f = mainWindow())
            {
                // Sets the contestant directly, bypassing bPrint, which uses bib 2 of event 101.
                f.deltaker = PublicApi.Instance.GetContestantByBib(101, 2);
                var arrangement = (Arrangement)f.cbEvents.SelectedItem;
                var page = preview(f);

                // each text of the page changes it: event name and date, contestant name and club
                var changes = new Action[]
                {
                    () => arrangement.Navn = "Other event",
                    () => arrangement.Dato = arrangement.Dato.AddDays(1),
                    () => f.deltaker.Etternavn = "Other",
                    () => f.deltaker.Klubb = "Other club"
                };
                foreach (var change in changes)
                {
                    change();
                    var changed = preview(f);
                    // Each page is compared with the one before it, so every single change must
                    // alter the drawing by itself.
                    Assert.NotEqual(page, changed);
                    page = changed;
                }
            }
        }
    }
}
