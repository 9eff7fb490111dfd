/*
 * Starts the stand-in for the results API and the version server (stubs/ResultsApi) once per
 * test run on 127.0.0.1:5181, where tests/App.config points api_connection and
 * versioncheck_connection. Its data is the shipped data.json (copied to the test output through
 * the ProjectReference): user "demo", password "demo" (Id 7) owns event 101 (today, stations 1-3,
 * bibs 1-4, chips 100001-100004) and event 102 (yesterday); event 201 belongs to user "other".
 */
using Stubs.ResultsApi;
using System;
using System.IO;

namespace Tests
{
    public static class ResultsStandIn
    {
        private static ResultsApiServer server;

        public static string DataFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");

        /// <summary>A fresh temp folder for this test run, where the stand-in stores posted photos.</summary>
        public static string PhotoDir { get; } = Path.Combine(Path.GetTempPath(), "ResultsStandIn-" + Guid.NewGuid().ToString("N"));

        public static ResultsApiServer Ensure()
        {
            lock (typeof(ResultsStandIn))
            {
                if (server == null)
                {
                    Directory.CreateDirectory(PhotoDir);
                    server = new ResultsApiServer(5181, DataFile, PhotoDir);
                    server.Start();
                }
                return server;
            }
        }
    }
}
