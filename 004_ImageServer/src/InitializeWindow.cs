/*
 * Runs the start-up checks once the dialog is shown. It starts a local HTTP web service, then
 * checks that one of two named Windows watchdog services is running, a step skipped when the
 * "debug" setting is true. It then connects through Program.VastServer. A failed check sets
 * checkFailed, and the dialog ends with Cancel. Success shows the OK picture for two seconds and
 * ends with OK. An INVALIDUSER or STATUS_ERROR result keeps the dialog open on a credentials form,
 * whose Connect button saves the values and retries. WaitNSeconds pumps the message loop during
 * each pause so the status label keeps repainting.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ImageServer.Classes;
using System.ServiceProcess;
using ImageServer.Webservice;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Description;
using log4net;
using System.Net.Sockets;
using Common;

namespace ImageServer
{
    public partial class InitializeWindow : Form
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(InitializeWindow));

        public InitializeWindow()
        {
            InitializeComponent();
        }

        private void InitializeWindow_Load(object sender, EventArgs e)
        {
            this.Text = string.Format("ImageServer - {0} Status Check", Constants.Version);
        }

        /// <summary>
        /// Reset at the start of the Shown handler and set by any failed check; its value decides
        /// the DialogResult.
        /// </summary>
        bool checkFailed;
        private bool startWebservice()
        {
            lProgressStatusMessages.Text = "Trying to start webservice...";
            WaitNSeconds(1);
            var host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());
            foreach (var ip in host.AddressList.Where(ip => ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)) // make sure ipv4
            {
                try
                {
                    Program.WebServiceHost = new WebServiceHost(
                        typeof(Webservice.WebService),
                        new[] { new Uri("http://" + ip.ToString() + ":8282/") }
                        );

                    // This must be done; otherwise I get a error the service is already running on port 8282
                    Program.WebServiceHost.AddServiceEndpoint(typeof(IService), new WebHttpBinding(), "");
                    // The debug behavior is taken from the host's existing behavior list rather
                    // than added, and its help page is switched on below.
                    ServiceDebugBehavior debugBehavior = Program.WebServiceHost.Description.Behaviors.Find<ServiceDebugBehavior>();

                    // The behavior is given a factory lambda that constructs a new WebService.
                    Program.WebServiceHost.Description.Behaviors.Add(new InstanceServiceBehavior(() => new Webservice.WebService()));
                    debugBehavior.HttpHelpPageEnabled = true;

                    // Open is where binding the address can fail; the catches below log the error
                    // and the loop moves on to the next address.
                    Program.WebServiceHost.Open();
                    InitializeWindow.log.InfoFormat("Starting webserice on http://{0}:8282/", ip);
                    return true;
                }
                catch (AddressAccessDeniedException ex)
                {
                    InitializeWindow.log.Error(ex);
                }
                catch (Exception ex)
                {
                    InitializeWindow.log.Error(ex);
                }
            }

            return false;
        }

        /// <summary>
        /// Fills the credential boxes with the current server values, so the form starts with them
        /// if it is shown.
        /// </summary>
        private void setDefaultValues()
        {
            tbVastIP.Text = Program.VastServer.ipAddress;
            tbVastUsername.Text = Program.VastServer.username;
            tbVastPassword.Text = Program.VastServer.password;
        }

        private void InitializeWindow_Shown(object sender, EventArgs e)
        {
            checkFailed = false;

            pbAllOk.Visible = false;

            setDefaultValues();
            if (!startWebservice())
            {
                MessageBox.Show("Could not start the local webservice. Check the log for more details.", "Failed starting local webservice.", MessageBoxButtons.OK, MessageBoxIcon.Error);
                InitializeWindow.log.Error("Could not find the local webservice");
                checkFailed = true;
            }
            lProgressStatusMessages.Text = "Checking VAST server service...";
            WaitNSeconds(1);

            // The "debug" setting defaults to false, so the service check runs unless the setting
            // turns it off.
            if (!Config.GetAppSetting("debug", false))
            {
                ServiceController sc = null;
                try
                {
                    sc = new ServiceController("VAST Uranus Watch Dog");
                    // Reading Status throws when no service has that name, so the catch sets sc to
                    // null.
                    var x = sc.Status;
                }
                catch (Exception ex)
                {
                    sc = null;
                    InitializeWindow.log.ErrorFormat("VAST Uranus Watch Dog service is not started or installed. ({0}). Checking ST7501 Uranus Watch Dog", ex);
                }

                // The second service name is tried when the first is missing or not Running; the
                // check fails only if both are.
                if (sc == null || sc.Status != ServiceControllerStatus.Running)
                {
                    sc?.Dispose();
                    sc = new ServiceController(" Uranus Watch Dog");
                    try
                    {
                        sc = new ServiceController("ST7501 Uranus Watch Dog");
                        var x = sc.Status;
                    }
                    catch (Exception ex)
                    {
                        sc = null;
                        InitializeWindow.log.ErrorFormat("None of VAST Uranus Watch Dog service or ST7501 Uranus Watch Dog service is not started or installed. ({0}).", ex);
                    }

                    if (sc == null || sc.Status != ServiceControllerStatus.Running)
                    {
                        InitializeWindow.log.Error("None of VAST Uranus Watch Dog service or ST7501 Uranus Watch Dog service is not started or installed.");
                        MessageBox.Show("Make sure the service 'VAST Uranus Watch Dog' is installed and started.", "VAST Service not running", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        checkFailed = true;
                    }
                }
            }

            if (!checkFailed)
            {
                // Returning here skips both the close and the DialogResult, so the dialog stays
                // open on the credentials form until Connect succeeds.
                if (!checkVast())
                    return;
            }

            if (checkFailed == false)
            {
                // All is OK (Uranus and webservice is OK)
                lProgressStatusMessages.Visible = false;
                pbInitialize.Style = ProgressBarStyle.Continuous;
                pbInitialize.Maximum = 100;
                pbInitialize.Value = 100;
                pbAllOk.Visible = true;
                WaitNSeconds(2);
            }

            // Cancel when any check failed, OK otherwise.
            this.Close();
            this.DialogResult = (checkFailed) ? DialogResult.Cancel : DialogResult.OK;
        }

        /// <summary>
        /// Returns false only for INVALIDUSER or STATUS_ERROR, hiding the progress controls and
        /// showing the credential controls; any other status counts as success.
        /// </summary>
        private bool checkVast()
        {
            lProgressStatusMessages.Text = "Connecting to VAST server...";

            WaitNSeconds(1);

            VastStatus status = Program.VastServer.Connect(null);
            if (status == VastStatus.INVALIDUSER || status == VastStatus.STATUS_ERROR)
            {
                this.groupBox1.Visible = true;
                this.label1.Visible = true;
                this.label2.Visible = true;
                this.label3.Visible = true;
                this.tbVastIP.Visible = true;
                this.tbVastUsername.Visible = true;
                this.tbVastPassword.Visible = true;
                this.bVastConnect.Visible = true;
                this.lProgressStatusMessages.Visible = false;
                this.pbInitialize.Visible = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loops until the deadline, calling DoEvents so the form keeps painting and handling
        /// input; WaitNSeconds(2) spins about two seconds, and values below 1 return at once.
        /// </summary>
        private void WaitNSeconds(int seconds)
        {
            if (seconds < 1)
            {
                return;
            }

            DateTime _desired = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < _desired)
            {
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>
        /// Undoes checkVast's swap, so the progress label and bar are back while the new connection
        /// is tried.
        /// </summary>
        private void bVastConnect_Click(object sender, EventArgs e)
        {
            this.groupBox1.Visible = false;
            this.label1.Visible = false;
            this.label2.Visible = false;
            this.label3.Visible = false;
            this.tbVastIP.Visible = false;
            this.tbVastUsername.Visible = false;
            this.tbVastPassword.Visible = false;
            this.bVastConnect.Visible = false;

            this.lProgressStatusMessages.Visible = true;
            this.pbInitialize.Visible = true;

            // Update the VastServer variable.
            Program.VastServer.username = this.tbVastUsername.Text;
            Program.VastServer.password = this.tbVastPassword.Text;
            Program.VastServer.ipAddress = this.tbVastIP.Text;

            // And save the variables to the Settings.
            ImageServer.Properties.Settings.Default.vastip = Program.VastServer.ipAddress;
            ImageServer.Properties.Settings.Default.vastusername = Program.VastServer.username;
            ImageServer.Properties.Settings.Default.vastpassword = Program.VastServer.password;
            ImageServer.Properties.Settings.Default.Save();

            // Try to connect again
            if (checkVast())
            {
                this.Close();
                this.DialogResult = DialogResult.OK;
            }
            
        }

    }
}
