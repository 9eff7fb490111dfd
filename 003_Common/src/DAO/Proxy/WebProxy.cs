/*
 * In-memory response cache shared by Base. Add wraps a GET response in a ProxyItem and enqueues
 * it. One background task, started on the first Add, drains the queue, packs each item with ToByte
 * and stores it by key, replacing any older entry. Get rebuilds the key from client and path and
 * returns a new stream for an unexpired hit, or null otherwise. A request_ttl of 0 disables
 * caching; when it is enabled, an hourly timer removes expired entries.
 */
using log4net;
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Collections.Concurrent;
using System.Linq;
using Common;
using System.Threading.Tasks;

namespace Common.DAO.Proxy {
	public class WebProxy : IWebProxy {
		private static readonly ILog log = LogManager.GetLogger(typeof(WebProxy));
		private readonly ConcurrentDictionary<UInt64, ProxyItem> cache = new ConcurrentDictionary<UInt64, ProxyItem>();
		private readonly ConcurrentQueue<ProxyItem> queue = new ConcurrentQueue<ProxyItem>();
		private readonly Timer cleanupTimer;
		private readonly AutoResetEvent queueEvent = new AutoResetEvent(false);
		private Task queueTask;
		private CancellationTokenSource taskCancel;
		private readonly int ttl;
		public WebProxy() {
			ttl = Config.GetAppSetting<int>("request_ttl", 0);
			if (ttl > 0) {
				log.InfoFormat("Set up webproxy with TTL {0} minutes", ttl);
				cleanupTimer = new Timer(cleanupHandler, null, new TimeSpan(1, 0, 0), new TimeSpan(1, 0, 0));
			}
		}

		private void cleanupHandler(object state) {
			// Expired items, which Get already ignores, are physically removed here.
			var removelist = cache.Where(i => i.Value.Expires < DateTime.Now).Select(i => i.Key).ToList();
			int before = cache.Count, after;
			foreach (var k in removelist) {
				ProxyItem o;
				cache.TryRemove(k, out o);
			}
			after = cache.Count;
			log.DebugFormat("Removed {0} items from cache. Was {1} items, is now {2} items", before - after, before, after);
		}

		//threaded enqueue.
		public void Add(HttpClient client, string path, HttpMethod method, Stream response) {
			if (response == null || ttl == 0 || method != HttpMethod.Get) return;
			try {
				ProxyItem item = new ProxyItem(client, path, response, ttl);
				queue.Enqueue(item);
				startQueue();
				// ProxyItem has read the response to its end. Rewinding lets the caller read it
				// again, which requires a seekable stream.
				response.Position = 0;
			} catch (Exception e) {
				log.Error(e);
			}
		}

		public Stream Get(HttpClient client, string path, HttpMethod method) {
			if (ttl == 0) return null;
			// This item exists only to compute the key; the variable is then overwritten by the
			// lookup.
			var item = new ProxyItem(client, path, null, 60);
			if (cache.TryGetValue(item.Key(), out item) && item.Expires >= DateTime.Now) {
				return item.ToStream();
			}
			return null;
		}

		private void startQueue() {
			lock (queue) {
				// Only one worker task is created; later Adds just wake it.
				if (queueTask != null) {
					//start a new run
					queueEvent.Set();
					return;
				}
				taskCancel = new CancellationTokenSource();
				// ContinueWith runs whenever the task ends and logs its exception, which is null
				// after a normal finish.
				queueTask = Task.Factory.StartNew(() => {
					while (!taskCancel.Token.IsCancellationRequested) {
						if (taskCancel.Token.IsCancellationRequested) break;
						processQueue();
					}
				}, taskCancel.Token).ContinueWith((t) => log.Error(t.Exception));
			}
		}

		private void stopQueue() {
			if (queueTask == null) return;
			try {
				taskCancel.Cancel(false);
				queueEvent?.Set();
			} catch (Exception e) {
				log.Error(e);
			}
		}

		private void processQueue() {
			try {
				if (queue.Count == 0) {
					//wait for signal
					queueEvent.Reset();
					if (queue.Count == 0) queueEvent.WaitOne();
				} else {
					while (queue.Count > 0) {
						try {
							ProxyItem entry;
							if (queue.TryDequeue(out entry)) {
								entry.ToByte();
								cache.AddOrUpdate(entry.Key(), entry, (o, k) => entry);
							}
						} catch (Exception e) {
							log.Error(e);
						}
					}
				}
			} catch (Exception e) {
				log.Error(e);
			}
		}
	}
}
