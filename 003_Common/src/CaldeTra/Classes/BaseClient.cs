/*
 * Sends HTTP notifications to one remote endpoint, either inline or through a per-instance
 * background queue. Send either blocks on the private send or enqueues a NotificationItem and
 * wakes a single long-running worker, created on first use, which drains items one at a time
 * through the same send. Each send appends the notification type to the URL, attaches a body only
 * for POST, and updates IsOnline and LastSuccess from the result. Equality and hashing rest on
 * base address plus HTTP method alone.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.CaldeTra;
using EQ.Data;
using NotificationType = Common.EQEnums.NotificationType;

namespace Common.CaldeTra.Classes
{
    /// <summary>
    /// Base class for clients
    /// </summary>
    public abstract class BaseClient
    {
        protected static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(BaseClient));
        private readonly ConcurrentQueue<NotificationItem> queue = new ConcurrentQueue<NotificationItem>();
        /// <summary>
        /// Only wakes the worker early; an idle worker also rechecks the queue every 10 ms without
        /// being signalled.
        /// </summary>
        private readonly AutoResetEvent queueEvent = new AutoResetEvent(false);
        private readonly CancellationTokenSource queueTaskCancel = new CancellationTokenSource();
        protected HttpClient client;
        protected DateTime LastSuccess;
        protected Uri baseAddress;
        private Task queueTask;

        public bool IsOnline { get; set; } = false;
        public HttpMethod HttpMethod { get; set; }

        /// <summary>
        /// timeout is in whole seconds (the fourth TimeSpan argument), so the default allows one
        /// second per request; an unparsable url throws before any HttpClient is built, and
        /// UseProxy false sends requests directly.
        /// </summary>
        protected BaseClient(string url, HttpMethod httpMethod = null, int timeout = 1)
        {
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out baseAddress))
                throw new Exception("Could not create client for " + url);

            HttpMethod = httpMethod ?? HttpMethod.Get;
            HttpClientHandler clientHandler = new HttpClientHandler() { UseProxy = false };
            client = new HttpClient(clientHandler) { BaseAddress = baseAddress, Timeout = new TimeSpan(0, 0, 0, timeout) };
        }

        /// <summary>
        /// With async true the call returns at once and a failure shows only in the log and in
        /// IsOnline; with async false the caller blocks until the request ends, and send's bool
        /// result is dropped in both cases.
        /// </summary>
        protected void Send(HttpContent httpContent, NotificationType notificationType, bool async = true, string url = "")
        {
            if (async)
            {
                queue.Enqueue(new NotificationItem(httpContent, url, notificationType));
                startQueue();
                return;
            }

            send(httpContent, notificationType, url).Wait();
        }

        async private Task<bool> send(HttpContent content, NotificationType notificationType, string url = "")
        {
            try
            {
                url = url.TrimStart('/');
                // The check ignores case, and the "http" prefix also matches https URLs.
                if (!url.ToLower().StartsWith("http"))
                    url = $"{client.BaseAddress}/{url}";
                url = url.TrimEnd('/');
                url += (url.Contains("?") ? "&" : "?") + "NotificationType=" + notificationType.ToString();

                var request = new HttpRequestMessage(HttpMethod, url);
                // Any method other than POST gets a request without a body, so the HttpContent is
                // ignored for GET.
                if (HttpMethod == HttpMethod.Post)
                    request.Content = content;

                HttpResponseMessage result = await client.SendAsync(request).ConfigureAwait(false);

                // A non-success status is thrown into the catch so every failure takes one path:
                // IsOnline false, the url logged, false returned; nothing reaches the caller.
                if (!result.IsSuccessStatusCode)
                    throw new Exception(result.StatusCode.ToString() + result.Content?.ReadAsStringAsync()?.Result);
                else
                {
                    IsOnline = true;
                    LastSuccess = DateTime.Now;
                }
            }
            catch (Exception e)
            {
                IsOnline = false;
                log.Error(url, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The lock on the queue ensures only one worker is created per instance; later calls only
        /// signal the event. The worker calls processQueue in a loop until its cancellation token
        /// is set.
        /// </summary>
        void startQueue()
        {
            lock (queue)
            {
                if (queueTask != null)
                {
                    queueEvent.Set();
                    return;
                }

                var ct = queueTaskCancel.Token;
                queueTask = Task.Factory.StartNew(() =>
                {
                    while (!ct.IsCancellationRequested)
                    {
                        processQueue();
                    }
                }, ct);
            }
        }

        void processQueue()
        {
            if (queue.Count == 0)
            {
                // Reset clears a stale signal first, then the wait lasts at most 10 ms, so an idle
                // worker polls rather than blocking.
                queueEvent.Reset();
                queueEvent.WaitOne(10);
                return;
            }

            // Items are sent one at a time and each send is waited on, so one client's requests
            // keep queue order and never overlap; send handles its own errors, and this catch
            // covers anything thrown around it.
            while (queue.Count > 0)
            {
                try
                {
                    if (queue.TryDequeue(out NotificationItem item))
                        send(item.HttpContent, item.NotificationType, item.Url).Wait();
                }
                catch (Exception e)
                {
                    log.Error(e);
                }
            }
        }

        public static string GetBaseAddress(string url)
        {
            string u = url.ToLower();
            if (!u.StartsWith("http"))
                u = "http://" + u;

            int idx = u.IndexOf('/', 9);
            if (idx < 9)
                idx = u.Length;
            return url.Substring(0, idx - (u.Length - url.Length));
        }

        /// <summary>
        /// Two clients with the same base address and HTTP method compare equal even if their
        /// queues, timeouts or online state differ.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is BaseClient bc)
                return bc.client.BaseAddress == this.client.BaseAddress && bc.HttpMethod == this.HttpMethod;
            return false;
        }

        public override int GetHashCode()
        {
            return this.client.BaseAddress.GetHashCode() + this.HttpMethod.GetHashCode();
        }
    }
}
