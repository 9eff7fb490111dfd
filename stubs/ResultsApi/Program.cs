/*
 * A stand-in for the results API and the version server: starts a ResultsApiServer on
 * 127.0.0.1. Usage: ResultsApi.exe PORT [DATAFILE] [PHOTODIR]
 * (defaults: data.json beside the exe, ./photos).
 */
using System;
using System.IO;
using System.Threading;

namespace Stubs.ResultsApi
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int port))
            {
                Console.WriteLine("Usage: ResultsApi.exe PORT [DATAFILE] [PHOTODIR]");
                Environment.ExitCode = 2;
                return;
            }
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            var photoDir = args.Length > 2 ? args[2] : Path.GetFullPath("photos");
            new ResultsApiServer(port, dataFile, photoDir).Start();
            Console.WriteLine($"Results API stand-in on http://127.0.0.1:{port}/ (data {dataFile}, photos {photoDir})");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
