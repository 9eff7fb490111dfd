/*
 * A stand-in for the VAST video server, as ImageServer's VastServer uses it: HTTP on 127.0.0.1,
 * Basic authentication against one username and password (401 otherwise), and
 * GET /Snapshot/snapshot.cgi?camera=C_{id}&time=yyyyMMdd_HHmmss.fff[&resolution=WxH] (time in UTC).
 * It answers a JPEG drawn from the request (camera, time, resolution), or, with status 200 as the
 * real server does, a short error text: IMAGEMODULE_E_INVALID_CAMERA_ID for a camera it has not,
 * IMAGEMODULE_E_RETRIEVAL_NO_MATCHED_DATA before its recording start and
 * E_GAEA_RETRIEVAL_NO_MORE_DATA for a time in the future.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.Vast
{
    public class VideoServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string username;
        private readonly string password;
        private readonly int[] cameras;
        private readonly DateTime recordingStart;

        public VideoServer(int port, string username, string password, int[] cameras, DateTime recordingStart)
        {
            this.username = username;
            this.password = password;
            this.cameras = cameras;
            this.recordingStart = recordingStart;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => Answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                var auth = context.Request.Headers["Authorization"];
                var expected = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password));
                if (auth != expected)
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"VAST\"");
                    Write(response, "text/plain", Encoding.ASCII.GetBytes("Unauthorized"));
                    return;
                }
                if (context.Request.Url.AbsolutePath != "/Snapshot/snapshot.cgi")
                {
                    response.StatusCode = 404;
                    Write(response, "text/plain", Encoding.ASCII.GetBytes("Not found"));
                    return;
                }
                var query = context.Request.QueryString;
                var camera = (query["camera"] ?? "").Replace("C_", "");
                if (!int.TryParse(camera, out int id) || !cameras.Contains(id))
                {
                    Write(response, "text/plain", Encoding.ASCII.GetBytes("ERROR: IMAGEMODULE_E_INVALID_CAMERA_ID"));
                    return;
                }
                var time = DateTime.ParseExact(query["time"], "yyyyMMdd_HHmmss.fff", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                if (time < recordingStart)
                {
                    Write(response, "text/plain", Encoding.ASCII.GetBytes("ERROR: IMAGEMODULE_E_RETRIEVAL_NO_MATCHED_DATA"));
                    return;
                }
                if (time > DateTime.UtcNow)
                {
                    Write(response, "text/plain", Encoding.ASCII.GetBytes("ERROR: E_GAEA_RETRIEVAL_NO_MORE_DATA"));
                    return;
                }
                var size = (query["resolution"] ?? "1280x720").Split('x').Select(int.Parse).ToArray();
                Write(response, "image/jpeg", Draw(id, time, size[0], size[1]));
            }
            catch (Exception ex)
            {
                response.StatusCode = 400;
                Write(response, "text/plain", Encoding.ASCII.GetBytes(ex.Message));
            }
        }

        private static void Write(HttpListenerResponse response, string contentType, byte[] data)
        {
            response.ContentType = contentType;
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        /// <summary>
        /// A frame of the camera at that time: grain seeded by camera and time (which also keeps the
        /// JPEG above 10,000 bytes, as real frames are) and the camera, time and size written on it.
        /// </summary>
        private static byte[] Draw(int camera, DateTime time, int width, int height)
        {
            using (var bmp = new Bitmap(width, height))
            using (var gfx = Graphics.FromImage(bmp))
            using (var font = new Font(FontFamily.GenericSansSerif, Math.Max(8, height / 16)))
            {
                var random = new Random(camera * 7919 + (int)(time.Ticks / TimeSpan.TicksPerMillisecond % int.MaxValue));
                gfx.Clear(Color.FromArgb(40 * camera % 256, 90, 140));
                for (int i = 0; i < width * height / 40; i++)
                {
                    using (var brush = new SolidBrush(Color.FromArgb(random.Next(256), random.Next(256), random.Next(256))))
                        gfx.FillRectangle(brush, random.Next(width), random.Next(height), 3, 3);
                }
                gfx.FillRectangle(Brushes.Black, 0, 0, width, font.Height * 2 + 10);
                gfx.DrawString($"VAST camera C_{camera}  {width}x{height}\n{time:yyyy-MM-dd HH:mm:ss.fff} UTC", font, Brushes.White, 5, 5);
                using (var stream = new MemoryStream())
                {
                    bmp.Save(stream, ImageFormat.Jpeg);
                    return stream.ToArray();
                }
            }
        }
    }
}
