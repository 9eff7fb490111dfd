/*
 * Helpers for the KES tests: a loopback TCP peer that a KESReader connects to, and a fresh folder
 * for the day's KES log file (under Mono, ApplicationData follows XDG_CONFIG_HOME), so each
 * reader writes its own file and the tests leave ~/.config alone.
 */
using EQBiathlon;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Tests.Biathlon
{
    public sealed class KesLink : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly TcpClient peer;

        public KESReader Reader { get; }

        public KesLink(Action<KESReader> subscribe = null)
        {
            UseFreshLogFolder();
            listener.Start();
            Reader = new KESReader("127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            subscribe?.Invoke(Reader);
            peer = listener.AcceptTcpClient();
        }

        /// <summary>Sends text as it is (a record needs its own CR).</summary>
        public void Send(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            peer.GetStream().Write(bytes, 0, bytes.Length);
            peer.GetStream().Flush();
        }

        /// <summary>The folder KESReader writes its day's log file to; a fresh one per call.</summary>
        public static string UseFreshLogFolder()
        {
            string home = Path.Combine(Path.GetTempPath(), "eqb-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            return Path.Combine(home, "EQBiathlon");
        }

        /// <summary>Waits (pumping the UI thread's messages) until done() holds or the time is out.</summary>
        public static bool WaitFor(Func<bool> done, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        public void Dispose()
        {
            Reader.Exiting = true;
            peer.Close();
            listener.Stop();
        }
    }
}
