/*
 * Runs shell commands through /bin/bash by writing them to the shell's standard input instead of
 * passing them as arguments. When output is wanted, the command is wrapped so stdout and stderr go
 * to a temporary file with a GUID name. The caller then waits for bash to exit, reads the file and
 * deletes it. RunWithNoWait starts the shell and returns at once.
 */
using System.Diagnostics;
using System.IO;

namespace Common.Tools.ShellCommandRunner
{
    public class LinuxShellCommandRunner : IShellCommandRunner
    {
        public void Run(string cmd, string workingDirectory, out string output)
        {
            // A new GUID per call keeps concurrent runs from writing to the same file.
            string outputFile = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString());

            using (Process process = StartProcess(cmd, workingDirectory, outputFile))
                process.WaitForExit();

            output = string.Empty;
            // If the file is missing or cannot be read, output stays empty. A failed delete is
            // swallowed too and leaves the file behind.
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
            // This still goes through the temp file and throws its contents away.
            Run(cmd, workingDirectory, out _);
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
                    FileName = "/bin/bash",
                    RedirectStandardInput = true,
                    RedirectStandardOutput = false,
                    RedirectStandardError = false,
                    UseShellExecute = false
                }
            };

            process.Start();
            // StartInfo sets no WorkingDirectory, so the shell itself changes directory before
            // running the command.
            process.StandardInput.WriteLine("cd '" + workingDirectory?.Replace("'", "'\\''") + "'");
            if (redirectOutputFile != null)
            {
                // The parentheses run the command in a subshell so that &> catches stdout and
                // stderr of every part of a compound command, such as a;b.
                cmd = $"({cmd}) &> {redirectOutputFile}";
            }
            process.StandardInput.WriteLine(cmd);
            process.StandardInput.Flush();
            // Closing stdin gives bash end-of-input, so it exits after the two lines. Without
            // this, WaitForExit would block.
            process.StandardInput.Close();
            return process;
        }
    }
}
