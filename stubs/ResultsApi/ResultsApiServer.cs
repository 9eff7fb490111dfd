/*
 * A stand-in for the results API (paths under /Api/v1/) and the version server (/Version/{app}),
 * both on one port on 127.0.0.1, answering from a JSON data file (the paths: README.md, "Stand-ins").
 * Data file times are relative to the day the stand-in starts: "Day" is a day offset (0 today, -1 yesterday), "Time" a time of day (HH:mm[:ss]).
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs.ResultsApi
{
    public class ResultsApiServer
    {
        public class UserData { public int Id; public string Username; public string Password; public List<int> Events = new List<int>(); }
        public class StationData { public int UID; public string Navn; }
        public class ContestantData { public int UID; public string Chip; public int Startnummer; public string Fornavn; public string Etternavn; public string Klubb; }
        public class PassData { public int StationID; public int Day; public string Time; public bool GPIO; }
        public class EventData
        {
            public int UID; public string Navn; public int Day; public string Time; public string TidsSone;
            public List<StationData> Stations = new List<StationData>();
            public List<ContestantData> Contestants = new List<ContestantData>();
            public List<PassData> Passes = new List<PassData>();
        }
        public class VersionData { public string Version; public string DownloadLink; }
        public class Data
        {
            public List<UserData> Users = new List<UserData>();
            public List<EventData> Events = new List<EventData>();
            public Dictionary<string, VersionData> Versions = new Dictionary<string, VersionData>(StringComparer.OrdinalIgnoreCase);
        }

        private class Key { public UserData User; public DateTime ValidTo; }

        private static readonly JsonSerializerSettings json = new JsonSerializerSettings { DateFormatString = "yyyy-MM-dd'T'HH:mm:ss" };
        private readonly int port;
        private readonly string dataFile;
        private readonly string photoDir;
        private readonly TimeSpan keyLifetime = TimeSpan.FromMinutes(60);
        private readonly Dictionary<string, Key> keys = new Dictionary<string, Key>();
        private HttpListener listener;
        private Data data;
        private DateTime day;
        private int accessId;

        public ResultsApiServer(int port, string dataFile, string photoDir)
        {
            this.port = port;
            this.dataFile = dataFile;
            this.photoDir = photoDir;
        }

        public void Start()
        {
            day = DateTime.Today;
            data = JsonConvert.DeserializeObject<Data>(File.ReadAllText(dataFile));
            listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "ResultsApi" }.Start();
        }

        public void Stop()
        {
            listener?.Close();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }
                int status = 200;
                try
                {
                    status = Handle(ctx.Request, out object answer);
                    var body = Encoding.UTF8.GetBytes(status == 200 ? JsonConvert.SerializeObject(answer, json) : answer as string ?? "");
                    ctx.Response.StatusCode = status;
                    ctx.Response.ContentType = "application/json; charset=utf-8";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    status = 500;
                    Console.WriteLine(e);
                    try { ctx.Response.StatusCode = 500; } catch { }
                }
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} {ctx.Request.HttpMethod} {ctx.Request.Url.PathAndQuery} -> {status}");
                try { ctx.Response.Close(); } catch { }
            }
        }

        private int Handle(HttpListenerRequest req, out object answer)
        {
            answer = null;
            var p = req.Url.AbsolutePath.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            var path = string.Join("/", p.Take(3)).ToLowerInvariant();
            var post = req.HttpMethod == "POST";

            if (p.Length == 2 && p[0].Equals("Version", StringComparison.OrdinalIgnoreCase))
            {
                var known = data.Versions.TryGetValue(p[1], out VersionData v);
                answer = new
                {
                    NewVersionExists = known && Compare(v.Version, req.QueryString["version"]) > 0,
                    NewVersion = v?.Version,
                    DownloadLink = v == null || v.DownloadLink.StartsWith("http") ? v?.DownloadLink : $"http://127.0.0.1:{port}/{v.DownloadLink}"
                };
                return 200;
            }
            if (post && p.Length == 4 && path == "api/v1/login")
            {
                var login = JObject.Parse(ReadBody(req));
                var user = data.Users.FirstOrDefault(u => u.Username == (string)login["Username"] && u.Password == (string)login["Password"]);
                if (user == null)
                    return 401;
                if (p[3].Equals("UserId", StringComparison.OrdinalIgnoreCase))
                {
                    answer = user.Id;
                    return 200;
                }
                if (!p[3].Equals("ApiAccess", StringComparison.OrdinalIgnoreCase))
                    return 404;
                var key = new Key { User = user, ValidTo = DateTime.Now + keyLifetime };
                var header = Guid.NewGuid().ToString("N");
                lock (keys) keys[header] = key;
                answer = new
                {
                    Id = Interlocked.Increment(ref accessId), Role = 0, Header = header, ValidFrom = DateTime.Now, key.ValidTo,
                    User = new { user.Id, user.Username }, IpAddresses = new string[0], PartnerEventId = new int[0]
                };
                return 200;
            }
            if (post && p.Length == 4 && path == "api/v1/photos" && p[3].Equals("Contestant", StringComparison.OrdinalIgnoreCase))
            {
                var photo = JObject.Parse(ReadBody(req));
                if (Owner((string)photo["Apikey"]) == null)
                    return 401;
                var name = ((string)photo["Name"]).Split('/', '\\').Last();
                Directory.CreateDirectory(photoDir);
                File.WriteAllBytes(Path.Combine(photoDir, name), Convert.FromBase64String((string)photo["Data"] ?? ""));
                photo.Remove("Data");
                File.WriteAllText(Path.Combine(photoDir, name + ".json"), photo.ToString());
                answer = true;
                return 200;
            }
            if (!post && p.Length >= 3 && path == "api/v1/events")
            {
                var owner = Owner(req.Headers["apikey"]);
                if (owner == null)
                    return 401;
                var events = data.Events.Where(e => owner.Events.Contains(e.UID));
                if (p.Length == 3)
                {
                    var from = Date(req, "from", DateTime.MinValue);
                    var to = Date(req, "to", DateTime.MaxValue);
                    answer = events.Where(e => day.AddDays(e.Day) >= from && day.AddDays(e.Day) <= to).Select(e => Event(e, false)).ToList();
                    return 200;
                }
                var ev = events.FirstOrDefault(e => e.UID.ToString() == p[3]);
                if (ev == null)
                    return 404;
                if (p.Length == 4)
                {
                    answer = Event(ev, true);
                    return 200;
                }
                if (p.Length == 5 && p[4].Equals("Passes", StringComparison.OrdinalIgnoreCase))
                {
                    var station = req.QueryString["station"];
                    var gpio = req.QueryString["gpio"];
                    var from = Date(req, "from", DateTime.MinValue);
                    var to = Date(req, "to", DateTime.MaxValue);
                    answer = ev.Passes.Select(s => new { Time = At(s.Day, s.Time), s.StationID, s.GPIO })
                        .Where(s => (station == null || s.StationID.ToString() == station) && (gpio == null || s.GPIO == bool.Parse(gpio)) && s.Time >= from && s.Time <= to)
                        .OrderBy(s => s.Time).ToList();
                    return 200;
                }
                if (p.Length == 7 && p[4].Equals("Contestants", StringComparison.OrdinalIgnoreCase))
                {
                    var c = p[5].Equals("Chip", StringComparison.OrdinalIgnoreCase) ? ev.Contestants.FirstOrDefault(x => x.Chip == p[6])
                        : p[5].Equals("Bib", StringComparison.OrdinalIgnoreCase) ? ev.Contestants.FirstOrDefault(x => x.Startnummer.ToString() == p[6])
                        : null;
                    answer = c == null ? null : new { c.UID, c.Startnummer, c.Fornavn, c.Etternavn, c.Klubb };
                    return 200;
                }
            }
            return 404;
        }

        private UserData Owner(string header)
        {
            lock (keys)
                return header != null && keys.TryGetValue(header, out Key key) && key.ValidTo > DateTime.Now ? key.User : null;
        }

        private object Event(EventData e, bool stations)
        {
            var dato = day.AddDays(e.Day);
            var ev = new Dictionary<string, object>
            {
                ["UID"] = e.UID, ["Navn"] = e.Navn, ["Dato"] = dato, ["Aktiv"] = dato, ["TidsSone"] = e.TidsSone,
                ["Sortering"] = 0, ["ForsteStart"] = At(e.Day, e.Time)
            };
            if (stations)
                ev["Stasjoner"] = e.Stations.ToDictionary(s => s.UID.ToString(), s => (object)new { s.UID, s.Navn });
            return ev;
        }

        private DateTime At(int dayOffset, string time) => day.AddDays(dayOffset) + TimeSpan.Parse(time, CultureInfo.InvariantCulture);

        private static DateTime Date(HttpListenerRequest req, string name, DateTime missing) =>
            req.QueryString[name] == null ? missing : DateTime.Parse(req.QueryString[name], CultureInfo.InvariantCulture);

        private static string ReadBody(HttpListenerRequest req)
        {
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>Compares versions like 2025-12-22-1100 part by part as numbers.</summary>
        private static int Compare(string a, string b)
        {
            var x = (a ?? "").Split('-');
            var y = (b ?? "").Split('-');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int.TryParse(i < x.Length ? x[i] : "0", out int m);
                int.TryParse(i < y.Length ? y[i] : "0", out int n);
                if (m != n)
                    return m.CompareTo(n);
            }
            return 0;
        }
    }
}
