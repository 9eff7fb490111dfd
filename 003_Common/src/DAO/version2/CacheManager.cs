/*
 * Client for a cache manager web API. A lazily created singleton reads its URL, timeout and
 * compression from configuration. Each public method builds a relative path with a query string
 * and sends it through executeRequest and Base.requestException. It then either returns the raw
 * response stream or deserializes it from JSON. The Async methods run the blocking call on the
 * thread pool via Task.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using EQ.Data;
using System.Threading.Tasks;
using System.Net.Http.Headers;
using Common.Timing;
using Common.EQEnums;
using Newtonsoft.Json;
using System.Text;
namespace Common.DAO.version2 {
	public class CacheManager : Base {
		private readonly CompressionType compressionType;
		private static CacheManager instance;

		private readonly HttpClient client;
		private readonly HttpClient longRunningClient;

		#region Singleton access

		/// <summary>
		/// Gets static instance of the CacheManager located on the configured url
		/// </summary>
		public static CacheManager Instance {
			get {
				// Created on first access and never replaced, so later configuration changes are
				// not picked up.
				if (instance == null) instance = new CacheManager(
						Config.GetAppSetting<string>("dao.cachemanager.url", "http://localhost:7283/api"),
						Config.GetAppSetting<int>("dao.cachemanager.timeout", 30),
						Config.GetAppSetting<CompressionType>("dao.cachemanager.compression", CompressionType.NONE));
				return instance;
			}
		}
		#endregion

		public CacheManager(string url, int timeout = 30, CompressionType compressionType = CompressionType.NONE) {
			this.compressionType = compressionType;

			// One handler is shared by both clients and decompresses gzip or deflate responses.
			var httpClientHandler = new HttpClientHandler() {
				AutomaticDecompression =
					System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate
			};
			// A slash is appended because Base builds URLs by concatenating the base address and
			// the path. For example, a url ending in /api plus Event/Info/5 gives
			// .../api/Event/Info/5.
			client = new HttpClient(httpClientHandler) {
				BaseAddress = new Uri(url + "/"),
				Timeout = new TimeSpan(0, 0, 0, timeout)
			};
			// Same address, but with a fixed two-minute timeout for calls flagged longRunning.
			longRunningClient = new HttpClient(httpClientHandler) {
				BaseAddress = new Uri(url + "/"),
				Timeout = new TimeSpan(0, 0, 2, 0)
			};
			// Both clients send the X-RequestIdentifier header unless the setting is empty.
			string requestIdentifier = Config.GetAppSetting<string>("dao.cachemanager.requestidentifier", "CM-V2.0");
			if (!string.IsNullOrEmpty(requestIdentifier)) {
				client.DefaultRequestHeaders.Add("X-RequestIdentifier", requestIdentifier);
				longRunningClient.DefaultRequestHeaders.Add("X-RequestIdentifier", requestIdentifier);
			}

		}

		#region Events
		public Stream GetEventsStream(
				DateTime? from = null, DateTime? to = null, string query = "", int fromId = 0, int toId = 0, int organizationId = 0,
				List<int> regionIds = null, List<int> sportIds = null, List<int> levelIds = null, bool dateorder = false, int take = 99999999,
				bool desc = false, bool onlyValidated = false, bool publishedOnly = true,
				bool onlyshowfororganizer = false, List<int> organizerIds = null, string countryIso2 = "",
				double? longitude = null, double? latitude = null, double? locationradius = 50000, bool? coordinategreedy = false,
				bool graded = false, bool racequality = false) {
			// Formatted with the invariant culture so coordinates use a dot. Id lists are
			// comma-joined (regionIds {3,7} gives regionIds=3,7) and null lists give empty values.
			// Null dates and coordinates also give empty values. Only query is URL-escaped, and
			// bools appear as True or False.
			string path = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Event?from={0}&to={1}&query={2}&fromId={3}&toId={4}&dateorder={5}&take={6}&desc={7}&organizationId={8}" +
					"&regionIds={9}&levelIds={10}&sportIds={11}&onlyValidated={12}&publishedOnly={13}" +
					"&onlyshowfororganizer={14}&organizerIds={15}&graded={16}&countryiso2={17}" +
					"&longitude={18}&latitude={19}&locationradius={20}&coordinategreedy={21}&racequality={22}",
					convertDateTime(from), convertDateTime(to), Uri.EscapeDataString(query ?? ""), fromId, toId, dateorder, take, desc, organizationId,
							string.Join(",", regionIds ?? new List<int>()), string.Join(",", levelIds ?? new List<int>()),
							string.Join(",", sportIds ?? new List<int>()), onlyValidated, publishedOnly,
							onlyshowfororganizer, string.Join(",", organizerIds ?? new List<int>()),
							graded, countryIso2, longitude, latitude, locationradius, coordinategreedy, racequality);
			return executeRequest(path, HttpMethod.Get, null);
		}


		public List<Event> GetEvents(
				DateTime? from = null, DateTime? to = null, string query = "", int fromId = 0, int toId = 0, int organizationId = 0,
				List<int> regionIds = null, List<int> sportIds = null, List<int> levelIds = null, bool dateorder = false, int take = 99999999,
				bool desc = false, bool onlyValidated = false, bool publishedOnly = true,
				bool onlyshowfororganizer = false, List<int> organizerIds = null) {
			// Only the first sixteen filters are passed on. The location, country, graded and
			// racequality arguments therefore take GetEventsStream's defaults.
			return this.DeserializeStream<List<Event>>(GetEventsStream(from, to, query, fromId, toId, organizationId, regionIds, sportIds, levelIds, dateorder, take, desc, onlyValidated,
				publishedOnly, onlyshowfororganizer, organizerIds));
		}

		public Stream GetEventInfoStream(int eventId, string locale = "norwegian") {
			var path = string.Format("Event/Info/{0}?language={1}", eventId, locale);
			return executeRequest(path, HttpMethod.Get, null);
		}

		public Stream GetSportParentsStream(List<int> ids) {
			var path = string.Format("SportParent?ids={0}", string.Join(",", ids ?? new List<int>()));
			return executeRequest(path, HttpMethod.Get, null);
		}

		public Stream GetOrganizationsStream(string countryIso2 = "") {
			var path = string.Format("Organization?countryIso2={0}", countryIso2);
			return executeRequest(path, HttpMethod.Get, null);
		}

		public Stream GetEventStream(int eventId) {
			var path = string.Format("event/{0}", eventId);
			return executeRequest(path, HttpMethod.Get, null);
		}

		public Event GetEvent(int eventId) {
			return this.DeserializeStream<Event>(GetEventStream(eventId));
		}

		public async Task<Event> GetEventAsync(int eventId) {
			// Task.Run moves the blocking HTTP call and deserialization off the calling thread,
			// but still occupies a pool thread while it waits.
			return await Task.Run(() => {
				return this.DeserializeStream<Event>(GetEventStream(eventId));
			});
		}

		#endregion

		/// <summary>
		/// Any data object is serialized to a UTF-8 JSON body, which is attached only for POST or
		/// PUT. longRunning selects the two-minute client.
		/// </summary>
		private Stream executeRequest(string path, HttpMethod method, object data = null, bool longRunning = false, HttpRequestHeaders headers = null) {
			StringContent content = null;
			//If we have data, serialize it using Newtonsoft.Json
			if (data != null) {
				content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
			}
			return requestException(longRunning ? longRunningClient : client, path, method, content, headers);
		}
		/// <summary>
		/// Set done status for an heat
		/// </summary>
		public async Task<bool> MarkHeatDoneAsync(int eventUID, int heatUID) {
			return await Task.Run(() => {
				return this.DeserializeStream<bool>(MarkHeatDoneStream(eventUID, heatUID));
			});
		}

		public Stream MarkHeatDoneStream(int eventUID, int heatUID) {
			var path = string.Format("MarkHeatDone?eventUID={0}&heatUID={1}", eventUID, heatUID);
			// POST with no body; MarkHeatDoneAsync reads the response as a JSON boolean.
			return executeRequest(path, HttpMethod.Post, null);
		}
		/// <summary>
		/// Method to upload the transfer result
		/// </summary>
		public async Task<bool> UploadTransferResult(TransferResult transfers) {
			return await Task.Run(() => {
				return this.DeserializeStream<bool>(UploadTransferResultStream(transfers));
			});
		}

		public System.IO.Stream UploadTransferResultStream(TransferResult transfers) {
			var path = "TransferResult";
			// The TransferResult is sent as the JSON body of a POST.
			return executeRequest(path, HttpMethod.Post, transfers);
		}
	}
}
