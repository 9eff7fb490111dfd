/*
 * Base class for HTTP data access. It builds requests against an HttpClient's base address and
 * serializes and deserializes JSON. In request(), each call is wrapped with a per-address error
 * counter, a shared response cache (WebProxy) and flood detection. request() checks flood
 * statistics and the error count first, and may answer from the cache without contacting the
 * server. Otherwise it sends through doRequest, caches the result, and then records the call's
 * duration for flood tracking. requestException() skips the cache, the error counter and flood
 * tracking. All static state is shared by every subclass and is guarded by locking the
 * dictionaries themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using Newtonsoft.Json;
using System.Web;
using System.Net.Http.Headers;
using System.Linq;
using System.Text;
using log4net;
using Common.Timing;
using System.Diagnostics;
using Common.NewtonsoftCustomExtension;
using Common.DAO.Proxy;
using Common.Extensions;
namespace Common.DAO {
	public abstract class Base {
		private static readonly ILog log = LogManager.GetLogger(typeof(Base));
		/// <summary>
		/// Settings are read once per process. Requests faster than logoffset ms are not
		/// debug-logged. floodtime is the duration in ms at or above which a request counts as
		/// slow, and 0 turns flood tracking off. More than floodcount slow calls within floodperiod
		/// minutes mark a path as flooded.
		/// </summary>
		private static readonly int logoffset = Config.GetAppSetting<int>("request_logoffset", 0);
		private static readonly int floodtime = Config.GetAppSetting<int>("minimum_floodtime", 1000);
		private static readonly int floodcount = Config.GetAppSetting<int>("floodcount", 50);
		private static readonly int floodperiod = Config.GetAppSetting<int>("floodperiod_minutes", 3);

		/// <summary>
		/// Count of failed requests per client base address string; it is reset to 0 by the next
		/// successful request.
		/// </summary>
		private static readonly Dictionary<string, int> clientErrors = new Dictionary<string, int>();
		private static readonly WebProxy proxy = new WebProxy();
		/// <summary>
		/// Slow-request records, keyed by RequestStatistics.Key() built from path and method and
		/// pruned in handleFloodRequestCheck.
		/// </summary>
		private static readonly Dictionary<string, List<RequestStatistics>> floodRequests = new Dictionary<string, List<RequestStatistics>>();

		/// <summary>
		/// Reads JSON with an IPAddressConverter registered. Disposing the StreamReader also
		/// disposes the stream, so callers cannot reuse it.
		/// </summary>
		protected T DeserializeStream<T>(Stream stream) {
			try {
				using (StreamReader tR = new StreamReader(stream))
				using (JsonTextReader jR = new JsonTextReader(tR)) {
						JsonSerializer serializer = new JsonSerializer();
						serializer.Converters.Add(new IPAddressConverter());
						return serializer.Deserialize<T>(jR);
				}
			}
			catch {
				throw;
			}
		}

		protected string DeserializeStream(Stream stream) {
			try {
				using (StreamReader tR = new StreamReader(stream)) {
					return tR.ReadToEnd();
				}
			}
			catch {
				throw;
			}
		}

		/// <summary>
		/// Writes JSON as UTF-8 without a byte order mark. The writer leaves the MemoryStream open,
		/// and Position is rewound to 0 so the caller reads from the start.
		/// </summary>
		protected Stream SerializeToStream<T>(T data) {
			MemoryStream memoryStream = new MemoryStream();
			using (StreamWriter streamWriter = new StreamWriter(memoryStream, new UTF8Encoding(false), 1024, true))
			using (JsonTextWriter jW = new JsonTextWriter(streamWriter)) {
				JsonSerializer jS = new JsonSerializer();
				jS.Serialize(jW, data);
			}
			memoryStream.Position = 0;
			return memoryStream;
		}

		/// <summary>
		/// Returns null when neither the server nor the cache yields a response and
		/// throwonnonsuccess is false.
		/// </summary>
		protected virtual Stream request(HttpClient client, string path, HttpMethod method = null, HttpContent data = null, bool ignoreproxy = false, bool compress = false, bool throwonnonsuccess = false) {
			bool sendRequest = true;
			string clientAdr = client.BaseAddress.ToString();
			int clientError;
			if (method == null) method = HttpMethod.Get;
			lock (clientErrors) {
				clientErrors.TryGetValue(clientAdr, out clientError);
			}
			Stream stream = null;
			var sw = Stopwatch.StartNew();
			// A flooded path is never sent to the server; only a cached copy, or null, is
			// returned.
			if (isFlooded(path, method)) {
				stream = proxy.Get(client, path, method);
			} else {
				// After more than 10 failures the cache is tried first and the count keeps
				// growing. Whenever the count reaches a multiple of 1000, a real request goes out
				// as a probe: a count of 999 passes this check and becomes 1000, so the next call
				// goes to the server. On a cache miss the request is sent anyway.
				if (clientError > 10 && clientError % 1000 != 0) {
					stream = proxy.Get(client, path, method);
					lock (clientErrors) { clientErrors.AddOrReplace(clientAdr, ++clientError); }
					sendRequest = stream == null;
				}
				if (sendRequest) {
					try {
						// .Result blocks, so a failure arrives as an AggregateException wrapping
						// the one thrown in doRequest.
						stream = doRequest(client, path, method ?? HttpMethod.Get, data, compress, throwonnonsuccess).Result;
						if (clientError > 0) lock (clientErrors) { clientErrors.AddOrReplace(clientAdr, 0); }
					} catch (Exception e) {
						log.WarnFormat("Client: {0} with path: {1} and method: {2}", client, path, method);
						log.Error(e);
						lock (clientErrors) { clientErrors.AddOrReplace(clientAdr, ++clientError); }
						if (throwonnonsuccess) throw;
						// Without throwonnonsuccess, a failed call falls back to any cached copy.
						stream = proxy.Get(client, path, method);
					} finally {
						sw.Stop();
					}
					// The stream stored here may be the cached fallback itself. WebProxy.Add
					// ignores null and non-GET calls and rewinds the stream for the caller.
					if (!ignoreproxy) {
						try {
							proxy.Add(client, path, method, stream);
						} catch (Exception e) {
							log.Error(e);
						}
					}
				}
			}
			// This runs on every path, including cache-only answers, whose short elapsed time
			// normally stays under floodtime.
			handleFloodRequestCheck(sw.ElapsedMilliseconds, path, method);
			return stream;
		}

		protected bool isFlooded(string path, HttpMethod method) {
			if (floodtime == 0) return false;
			RequestStatistics requestStatistics = new RequestStatistics(path, method.ToString(), 0);
			List<RequestStatistics> stats;
			lock (floodRequests) {
				if (floodRequests.TryGetValue(requestStatistics.Key(), out stats)) {
					log.DebugFormat("Request {0} has failed {1}/{3} times within the last {2} minutes", path, stats.Count, floodperiod, floodcount);
					// The test is strictly greater than floodcount: with the default of 50, the
					// 51st recorded slow call marks the path as flooded.
					if (stats.Count > floodcount) return true;
				}
			}
			return false;
		}

		protected void handleFloodRequestCheck(long requestTime, string path, HttpMethod method) {
			if (floodtime == 0) return;
			lock (floodRequests) {
				// Only requests taking at least floodtime ms are recorded.
				if (requestTime >= floodtime) {
					//add flood info if we really took longer than floodtime.
					log.DebugFormat("Request {0} took {1}ms and is potentially an flood issue, adding to statistics.", path, requestTime);
					RequestStatistics requestStatistics = new RequestStatistics(path, method.ToString(), requestTime);
					List<RequestStatistics> stats;
					if (floodRequests.TryGetValue(requestStatistics.Key(), out stats)) {
						stats.Add(requestStatistics);
						// Old entries within a list are pruned only when a new slow call is
						// appended to that list.
						stats.RemoveAll(x => x.Time < DateTime.Now.AddMinutes(floodperiod * -1));
						floodRequests[requestStatistics.Key()] = stats;
					} else {
						floodRequests.Add(requestStatistics.Key(), new List<RequestStatistics>() { requestStatistics });
					}
				}

				// On every call, keys whose newest entry is older than floodperiod minutes are
				// dropped. A path therefore stops counting as flooded once no slow call has been
				// recorded for a full period.
				var removeKeys = floodRequests.Select(k => new { k, maxtime = k.Value.Max(x => x.Time) }).Where(a => a.maxtime < DateTime.Now.AddMinutes(floodperiod * -1)).Select(a => a.k.Key).ToList();
				if (removeKeys != null && removeKeys.Count > 0) {
					foreach (var p in removeKeys) {
						floodRequests.Remove(p);
					}
				}
			}
		}

		protected Stream requestException(HttpClient client, string path, HttpMethod method = null, StringContent data = null, bool ignoreproxy = false, bool compress = false, HttpRequestHeaders headers = null) {
			Stream stream = null;
			try {
				stream = doRequestException(client, path, method ?? HttpMethod.Get, data, compress, headers).Result;
			}
			catch {
				throw;
			}
			return stream;
		}

		private async System.Threading.Tasks.Task<Stream> doRequest(HttpClient client, string path, HttpMethod method, HttpContent data = null, bool compress = false, bool throwonnonsuccess = false) {
			var sw = Stopwatch.StartNew();
			// The URL is plain concatenation of the base address and the path, so the base address
			// is expected to end with a slash.
			var r = new HttpRequestMessage(method, String.Format("{0}{1}", client.BaseAddress, path));

			// Inside an ASP.NET request, the incoming Accept values and any headers whose names
			// start with "Report" are forwarded. This happens only when the incoming Accept does
			// not mention application/json.
			if (HttpContext.Current != null) {
				var req = HttpContext.Current.Items["MS_HttpRequestMessage"] as HttpRequestMessage;
				if (req != null) {
					if (req.Headers != null) {
						if (req.Headers.Accept != null && !req.Headers.Accept.ToString().Contains("application/json")) {
							r.Headers.Accept.Clear();
							foreach (var ar in req.Headers.Accept) {
								r.Headers.Accept.Add(ar);
							}
							foreach (var ar in req.Headers) {
								if (ar.Key.StartsWith("Report")) {
									r.Headers.Add(ar.Key, ar.Value);
								}
							}
						}
					}
				}
			}
			// Content is attached only for POST and PUT; data passed with any other method is
			// dropped.
			if (method == HttpMethod.Post || method == HttpMethod.Put) {
				r.Content = data;
			}
			if (compress) {
				r.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
			}

			HttpResponseMessage response;
			Stream stream;

			response = await client.SendAsync(r).ConfigureAwait(continueOnCapturedContext: false);
			// Any non-success status becomes an Exception whose message is the status code name.
			if (!response.IsSuccessStatusCode) {
				throw new Exception(response.StatusCode.ToString());
			}
			stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);

			// stream.Length is read only when debug logging is on and the call took longer than
			// logoffset ms.
			if (log.IsDebugEnabled && sw.ElapsedMilliseconds > logoffset) log.DebugFormat("{4} Request for {0}{1} returned {2} bytes and took {3}ms ", client.BaseAddress, path, stream.Length, sw.ElapsedMilliseconds, method.Method);
			return stream;
		}

		private async System.Threading.Tasks.Task<Stream> doRequestException(HttpClient client, string path, HttpMethod method, StringContent data = null, bool compress = false, HttpRequestHeaders headers = null) {
			Stopwatch sw = new Stopwatch();
			if (log.IsDebugEnabled) sw.Start();
			var r = new HttpRequestMessage(method, String.Format("{0}{1}", client.BaseAddress, path));
			if (method == HttpMethod.Post || method == HttpMethod.Put) {
				r.Content = data;
			}
			if (compress) {
				r.Headers.AcceptEncoding.Add(new StringWithQualityHeaderValue("gzip"));
			}
			if (headers != null) {
				foreach (var header in headers) r.Headers.Add(header.Key, header.Value);
			}
			HttpResponseMessage response = await client.SendAsync(r).ConfigureAwait(continueOnCapturedContext: false);
			if (!response.IsSuccessStatusCode) {
				throw new Exception(response.StatusCode.ToString());
			}
			Stream stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(continueOnCapturedContext: false);
			if (log.IsDebugEnabled) {
				sw.Stop();
				if (sw.ElapsedMilliseconds > logoffset) {
					log.DebugFormat("{4} Request for {0}{1} returned {2} bytes and took {3}ms", client.BaseAddress, path, stream.Length, sw.ElapsedMilliseconds, method.Method);
				}
			}
			return stream;
		}
		/// <summary>
		/// Null gives an empty string. Otherwise the value is formatted with the invariant culture,
		/// with no fraction or offset, for use in query strings.
		/// </summary>
		protected string convertDateTime(DateTime? dt = null) {
			if (dt == null) return "";
			return ((DateTime)dt).ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
