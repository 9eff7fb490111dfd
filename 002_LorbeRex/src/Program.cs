/*
 * Starts the app by migrating saved settings when flagged, checking for a newer release in the
 * background, then showing the login dialog. The main form opens only if login returns OK and
 * ApiAccess has been set, which SetApikey does while also putting its header on the shared
 * PublicApi instance.
 */
using System;
using System.Windows.Forms;
using Common.DAO;
using Common.Timing;

namespace LorbeRex
{
	internal static class Program
	{
		public const string VERSION = "2024.03.15.1111";
		public static ApiAccess ApiAccess;
		/// <summary>
		///  The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// Upgrade pulls settings from the previous version's store. Clearing the flag and
			// saving keeps this from repeating on later starts.
			if (LorbeRex.Properties.Settings.Default.UpgradeRequired)
			{
				LorbeRex.Properties.Settings.Default.Upgrade();
				LorbeRex.Properties.Settings.Default.UpgradeRequired = false;
				LorbeRex.Properties.Settings.Default.Save();
			}

			Application.SetCompatibleTextRenderingDefault(false);
			Application.EnableVisualStyles();
			System.Threading.Tasks.Task.Factory.StartNew(() =>
		  {
			  // Runs on a worker task, so the login dialog isn't blocked. The version goes out
			  // with dashes, e.g. "2024-03-15-1111".
			  var versionInfo = Common.Utils.VersionCheck.CheckVersion("DiplomaPrint", VERSION.Replace(".", "-")).Result;

			  if (versionInfo != null)
			  {
				  if (versionInfo.NewVersionExists)
				  {
					  // A hidden TopMost owner keeps the prompt above other windows.
					  using (Form owner = new Form
					  {
						  TopMost = true
					  })
					  if (MessageBox.Show(owner, $"Version {versionInfo.NewVersion} available, do you want to download it?", "New version",
					          MessageBoxButtons.YesNo) == DialogResult.Yes)
					  {

						  System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(versionInfo.DownloadLink)
						  {
							  UseShellExecute = true
						  });
					  }
				  }
			  }
		  });
			DialogResult dialogResult;
			using (LoginForm f = new LoginForm())
			{
				dialogResult = f.ShowDialog();
			}

			// Cancelling login, or never setting ApiAccess, ends Main without opening Form1.
			if (dialogResult == DialogResult.OK && ApiAccess != null)
				Application.Run(new Form1());
		}

		public static void SetApikey(ApiAccess apiaccess)
		{
			ApiAccess = apiaccess;
			PublicApi.Instance.SetHeader("apikey", apiaccess.Header);
		}


	}

}
