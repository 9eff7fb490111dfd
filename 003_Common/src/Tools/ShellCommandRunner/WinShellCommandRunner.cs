/*
 * Same contract as the bash runner, but through cmd.exe. The working directory is set in StartInfo
 * and also changed with cd. Capturing output writes to a quoted temp file with > and 2>&1. Unlike
 * the bash runner, the plain Run waits without using a temp file.
 */
using System.Diagnostics;
using System.IO;

namespace Common.Tools.ShellCommandRunner
{
	public class WinShellCommandRunner : IShellCommandRunner
	{
		public void Run(string cmd, string workingDirectory, out string output)
		{
			string outputFile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());

			using (Process process = StartProcess(cmd, workingDirectory, outputFile))
				process.WaitForExit();

			output = string.Empty;
			if (File.Exists(outputFile))
			{
				try
				{
					output = File.ReadAllText(outputFile);
					File.Delete(outputFile);
				}
				catch
				{
					// Ignore all errors
				}
			}
		}

		public void Run(string cmd, string workingDirectory)
		{
			// Waits for cmd.exe to exit; output goes to the inherited console and is not captured.
			using (Process process = StartProcess(cmd, workingDirectory))
				process.WaitForExit();
		}

		public void RunWithNoWait(string cmd, string workingDirectory)
		{
			StartProcess(cmd, workingDirectory).Dispose();
		}

		private Process StartProcess(string cmd, string workingDirectory, string redirectOutputFile = null)
		{
			var process = new Process()
			{
				StartInfo = new ProcessStartInfo()
				{
					FileName = "cmd.exe",
					RedirectStandardInput = true,
					RedirectStandardOutput = false,
					RedirectStandardError = false,
					UseShellExecute = false,
					WorkingDirectory = workingDirectory
				}
			};

			process.Start();
			// cd without /d does not switch drives, so the StartInfo WorkingDirectory is what puts
			// the shell on another drive.
			process.StandardInput.WriteLine("cd " + workingDirectory);
			if (redirectOutputFile != null)
			{
				// 2>&1 must come after the file redirect so stderr follows stdout into the file.
				// The quotes allow spaces in the temp path.
				cmd = $"({cmd}) > \"{redirectOutputFile}\" 2>&1";
			}
			process.StandardInput.WriteLine(cmd);
			process.StandardInput.Flush();
			// Closing stdin lets cmd.exe reach end-of-input and exit, which Run's WaitForExit
			// depends on.
			process.StandardInput.Close();
			return process;
		}
	}
}
