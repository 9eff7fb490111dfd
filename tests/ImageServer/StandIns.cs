/*
 * Joins ImageServer's classes as its Program does, against the stand-ins on loopback: the results
 * stand-in (tests/Shared) and the VAST stand-in on 127.0.0.1:3454 (VastServer's port) with the
 * program's default VAST user admin/admin, cameras 1-4, recording from 2020-01-01. Each test gets
 * a fresh VastServer (an empty queue); the EQServer is logged in once as demo.
 */
using System;
using System.IO;
using ImageServer;
using ImageServer.Classes;
using Newtonsoft.Json.Linq;
using VideoServer = Stubs.Vast.VideoServer;
using Xunit;

namespace Tests.ImageServer
{
    public static class StandIns
    {
        private static VideoServer vast;

        public static void Ensure()
        {
            ResultsStandIn.Ensure();
            if (vast == null)
            {
                StartVast("admin");
            }
            if (Program.EQServer == null)
            {
                Program.EQServer = new EQServer();
                Assert.True(Program.EQServer.Connect("demo", "demo"));
            }
            Program.VastServer = new VastServer();
        }

        /// <summary>(Re)starts the VAST stand-in with the user admin and this password.</summary>
        public static void StartVast(string password)
        {
            vast?.Stop();
            vast = new VideoServer(3454, "admin", password, new[] { 1, 2, 3, 4 }, new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc));
            vast.Start();
        }

        /// <summary>The fields the results stand-in stored beside a posted photo.</summary>
        public static JObject Stored(string name)
        {
            return JObject.Parse(File.ReadAllText(Path.Combine(ResultsStandIn.PhotoDir, name + ".json")));
        }
    }
}
