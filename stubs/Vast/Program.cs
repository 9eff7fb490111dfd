/*
 * A stand-in for the VAST video server: starts a VideoServer on 127.0.0.1.
 * Usage: Vast.exe USERNAME PASSWORD [CAMERAS] [RECORDINGSTART] [PORT]
 * (defaults: cameras 1,2,3,4; recording start 2020-01-01 UTC; port 3454).
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;

namespace Stubs.Vast
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: Vast.exe USERNAME PASSWORD [CAMERAS] [RECORDINGSTART] [PORT]");
                Environment.ExitCode = 2;
                return;
            }
            var cameras = (args.Length > 2 ? args[2] : "1,2,3,4").Split(',').Select(int.Parse).ToArray();
            var recordingStart = args.Length > 3
                ? DateTime.Parse(args[3], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal)
                : new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var port = args.Length > 4 ? int.Parse(args[4]) : 3454;
            new VideoServer(port, args[0], args[1], cameras, recordingStart).Start();
            Console.WriteLine($"VAST stand-in on http://127.0.0.1:{port}/ (cameras {string.Join(",", cameras)}, recording from {recordingStart:yyyy-MM-dd HH:mm:ss} UTC)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
