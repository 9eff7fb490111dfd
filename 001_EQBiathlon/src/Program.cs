/*
 * Starts the application: configures log4net, runs a version check on a background task, and runs
 * Form1 on the UI thread until that form closes.
 */
using TALVAVEX.VersionChecker;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EQBiathlon
{
	public static class Program
	{
		public const string VERSION = "2025.12.22.1100";

		[STAThread]
		private static void Main()
		{
			log4net.Config.XmlConfigurator.Configure();
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(defaultValue: false);
			// On a pool task, so the main window opens without waiting for the check.
			Task.Factory.StartNew(delegate
			{
				// Dots in VERSION are sent as dashes.
				VersionCheckResponse response = Common.Utils.VersionCheck.CheckVersion("EQBiathlon", VERSION.Replace(".", "-")).Result;
				// A TopMost owner keeps the prompt above other windows; Yes opens the download
				// link through the shell.
				if (response != null && response.NewVersionExists && MessageBox.Show(new Form
				{
					TopMost = true
				}, "Version " + response.NewVersion + " available, do you want to download it?", "New version", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					ProcessStartInfo startInfo = new ProcessStartInfo(response.DownloadLink)
					{
						UseShellExecute = true
					};
					Process.Start(startInfo);
				}
			});
			Application.Run(new Form1());
		}
	}
}
