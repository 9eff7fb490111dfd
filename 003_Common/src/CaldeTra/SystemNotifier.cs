/*
 * Plays both sides of an HTTP publish/subscribe scheme. As publisher it keeps a list of subscribed
 * INotifyClient instances, queues each Notification that has an online subscriber, and a single
 * background worker fans it out to every matching online client in parallel. As subscriber it
 * records ClientSubscriptionRequests per remote NotifyServer, registers them once at once and
 * resends them every 20 seconds from a keep-alive loop started by the static constructor. Payloads
 * stored through RegisterCallback are replayed to each newly added client, so late subscribers get
 * the current state. Each shared collection is guarded by a lock on itself.
 */
#region Using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Common.CaldeTra.Classes;
using EQ.Data;
using NotificationType = Common.EQEnums.NotificationType;

#endregion

namespace Common.CaldeTra
{
    public static class SystemNotifier
    {
        private static readonly ConcurrentQueue<Notification> queue = new ConcurrentQueue<Notification>();
        private static readonly AutoResetEvent queueEvent = new AutoResetEvent(false);
        private static readonly CancellationTokenSource queueTaskCancel = new CancellationTokenSource();
        private static readonly Task keepAlive;
        /// <summary>
        /// Latest payload per notification type, replayed by AddClient; RegisterCallback replaces
        /// it, so only the newest data is kept.
        /// </summary>
        private static readonly Dictionary<NotificationType, object[]> callbackData = new Dictionary<NotificationType, object[]>();
        /// <summary>
        /// Remote servers this process has subscribed to, each with the requests sent to it; the
        /// keep-alive loop resends every entry.
        /// </summary>
        private static readonly Dictionary<NotifyServer, List<ClientSubscriptionRequest>> clientSideSubscriptionsMap = new Dictionary<NotifyServer, List<ClientSubscriptionRequest>>();
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(SystemNotifier));

        /// <summary>
        /// Subscribers this process pushes to; all reads and writes lock on the list itself.
        /// </summary>
        private static List<INotifyClient> serverSideClientSubscriptions { get; set; } = new List<INotifyClient>();
        private static Task queueTask;

        static SystemNotifier()
        {
            // Runs for the process lifetime: every 20 seconds it copies the map under the lock, so
            // slow HTTP calls run outside it, then starts one unawaited task per server, letting a
            // stalled server not hold up the others.
            keepAlive = Task.Run(async () =>
            {
                while (true)
                {
                    Thread.Sleep(20000);
                    List<(NotifyServer, List<ClientSubscriptionRequest>)> subscriptions;
                    lock (clientSideSubscriptionsMap)
                        subscriptions = clientSideSubscriptionsMap.Select(x => (x.Key, x.Value.ToList())).ToList();
                    foreach ((NotifyServer server, List<ClientSubscriptionRequest> clients) in subscriptions)
                    {
                        Task.Run(async () =>
                        {
                            foreach (ClientSubscriptionRequest client in clients)
                            {
                                try
                                {
                                    // Resent requests carry CallbackDisabled true, so a refresh is
                                    // marked as not wanting the stored callback data again.
                                    client.CallbackDisabled = true;
                                    HttpResponseMessage result = await client.SendSubscription(server);
                                    if (!result.IsSuccessStatusCode)
                                        throw new Exception(
                                            $"Got reply from {server.BaseAddress} but the server raised an error. Error: {result.StatusCode} - {result.ReasonPhrase}");
                                    // A recovery message is logged only after more than four
                                    // failures, matching the point at which failure logging
                                    // stopped.
                                    if (client.FailedConnectionAttempts > 4)
                                        log.Debug($"Server {server.BaseAddress} is responding again after {client.FailedConnectionAttempts} failed attempts.");
                                    client.FailedConnectionAttempts = 0;
                                }
                                catch (Exception e)
                                {
                                    // Only a socket error counts as a failed attempt: attempts 1
                                    // to 3 log at debug, the 4th logs one warning, later ones are
                                    // silent; any other exception is logged as an error without
                                    // being counted.
                                    if (e.InnerException?.GetType() == typeof(System.Net.Sockets.SocketException))
                                    {
                                        client.FailedConnectionAttempts++;
                                        if (client.FailedConnectionAttempts < 4)
                                            log.Debug($"Did not get any response on {server.BaseAddress} will keep trying - {e.Message}");
                                        else if (client.FailedConnectionAttempts == 4)
                                            log.Warn($"Server {server.BaseAddress} is not responding, will stop logging");
                                    }
                                    else
                                        log.Error(e);
                                }
                            }
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Starts with an empty handler so RaiseNotify can invoke the event without a null check
        /// even when nothing is attached.
        /// </summary>
        public static event EventHandler<Notification> NotifyEvent = (a, c) => { };

        /// <summary>
        /// Changes every stored request for the type on all servers; nothing is sent here, so new
        /// parameters reach the servers on the next keep-alive pass.
        /// </summary>
        public static void UpdateSubscriptionParameters(NotificationType notificationType, string[] Parameters)
        {
            lock (clientSideSubscriptionsMap)
            {
                foreach (var i in clientSideSubscriptionsMap.SelectMany(x => x.Value).Where(x => x.NotificationTypes.Contains(notificationType)).ToList())
                    i.Parameters = Parameters;
            }
        }

        public static bool AddClient(NotificationType type, string url, HttpMethod httpMethod = null)
        {
            return AddClient(new[] { type }, url, httpMethod);
        }

        public static bool AddClient(ClientSubscriptionRequest serverClient)
        {
            // A null request passes null on, which the core overload turns into a logged and
            // rethrown ArgumentNullException.
            return AddClient(serverClient?.ToINotifyClient());
        }

        public static bool AddClient(NotificationType[] types, string url, HttpMethod httpMethod = null)
        {
            // Clients made from a bare url get a one-second request timeout.
            return AddClient(new NotifyClient(url, types, httpMethod, 1));
        }

        /// <summary>
        /// Adds or refreshes a subscriber and replays stored callback data to it. Returns false and
        /// drops the client if a replay throws anything except ArgumentNullException.
        /// </summary>
        public static bool AddClient(INotifyClient client)
        {
            try
            {
                if (client == null)
                    throw new ArgumentNullException("INotifyClient is null");

                int idx;
                lock (serverSideClientSubscriptions)
                {
                    // IndexOf relies on the client's Equals, so a repeat registration finds the
                    // existing instance; its types, CallbackDisabled and Parameters are replaced
                    // by the new request's, and the existing object stays in use with whatever
                    // state it already holds.
                    if ((idx = serverSideClientSubscriptions.IndexOf(client)) >= 0)
                    {
                        var c = client.CallbackDisabled;
                        var p = client.Parameters;
                        var t = client.NotificationTypes;
                        client = serverSideClientSubscriptions[idx];
                        client.NotificationTypes = t;
                        client.CallbackDisabled = c;
                        client.Parameters = p;
                    }
                    else
                    {
                        serverSideClientSubscriptions.Add(client);
                        log.Info($"Added client {client} {client.Url} with NotificationTypes {string.Join(",", client.NotificationTypes)}");
                    }
                }

                // Setting IsOnline here brings back a client that a failed dispatch had marked
                // offline.
                client.IsOnline = true;
                if (client.CallbackDisabled)
                    return true;

                foreach (NotificationType type in client?.NotificationTypes)
                {
                    Notification notification;
                    lock (callbackData)
                    {
                        // POST clients are skipped for types with no stored data; other methods
                        // get a notification with null parameters. Example: a GET client for a
                        // type without a registered callback still receives Notification(type,
                        // null).
                        if (client.HttpMethod == HttpMethod.Post && !callbackData.ContainsKey(type))
                            continue;

                        notification = new Notification(type, (object[])null);
                        if (callbackData.ContainsKey(type))
                            notification = new Notification(type, callbackData[type]);
                    }
                    log.Debug($"Triggering callback to {client.Url} with NotificationType {type} and {notification.ParameterCount} objects");
                    client.Notify(notification);
                }
            }
            catch (ArgumentNullException e)
            {
                log.Error(e);
                throw e;
            }
            catch (Exception e)
            {
                log.Error(e);
                // Failure removes the client even when it was an existing subscriber just
                // refreshed.
                log.Info($"Removed client {client} {client.Url} with NotificationTypes {string.Join(",", client.NotificationTypes)}");
                lock (serverSideClientSubscriptions)
                    serverSideClientSubscriptions?.Remove(client);
                return false;
            }
            return true;
        }

        public static void SubscribeToNotification(ClientSubscriptionRequest client)
        {
            SubscribeToNotification(new List<ClientSubscriptionRequest> { client });
        }

        /// <summary>
        /// Registers each request with its server synchronously, blocking up to the 30-second
        /// timeout per request, and records it so the keep-alive loop resends it.
        /// </summary>
        public static void SubscribeToNotification(List<ClientSubscriptionRequest> clients)
        {
            if (clients == null)
                return;

            foreach (ClientSubscriptionRequest client in clients)
            {
                NotifyServer server = new NotifyServer(new HttpClientHandler()) { BaseAddress = client.RegisterUrl, Timeout = new TimeSpan(0, 0, 0, 30) };
                string parameters = client.Parameters != null ? string.Join(",", client.Parameters) : "NA";
                string types = client.NotificationTypes != null ? string.Join(",", client.NotificationTypes) : "NA";
                log.Debug($"Register Client {client.CallbackUrl} with server {client.RegisterUrl} and parameters {parameters} and types {types}");

                lock (clientSideSubscriptionsMap)
                {
                    // When an equal server key already exists, the NotifyServer just built is
                    // disposed and the stored instance is used, so each server keeps one
                    // connection object and one request list.
                    if (!clientSideSubscriptionsMap.ContainsKey(server))
                        clientSideSubscriptionsMap.Add(server, new List<ClientSubscriptionRequest>());
                    else
                    {
                        NotifyServer existing = clientSideSubscriptionsMap.Keys.First(x => x.Equals(server));
                        server.Dispose();
                        server = existing;
                    }

                    // A request already in the list is updated in place with the new types and
                    // parameters instead of being added a second time.
                    int idx = clientSideSubscriptionsMap[server].IndexOf(client);
                    if (idx >= 0)
                    {
                        clientSideSubscriptionsMap[server][idx].NotificationTypes = client.NotificationTypes.ToArray();
                        clientSideSubscriptionsMap[server][idx].Parameters = client.Parameters;
                    }
                    else
                    {
                        clientSideSubscriptionsMap[server].Add(client);
                        log.Debug("Added Server " + client.RegisterUrl);
                    }
                }

                try
                {
                    HttpResponseMessage result = client.SendSubscription(server).Result;
                    // Only BadRequest removes the request, so the keep-alive loop stops retrying
                    // it; other error statuses and exceptions such as timeouts leave it stored,
                    // and it is retried every 20 seconds.
                    if (result.StatusCode == HttpStatusCode.BadRequest)
                    {
                        log.Error($"StatusCode: {result.StatusCode}:{result.ReasonPhrase}:{result.Content.ReadAsStringAsync().Result} - Could not register client with Server {client.RegisterUrl}, Server rejected it.");
                        lock (clientSideSubscriptionsMap)
                            if (clientSideSubscriptionsMap.ContainsKey(server))
                                clientSideSubscriptionsMap[server].Remove(client);
                        continue;
                    }
                    else
                        log.Info($"Successfully registered {client.GetType().Name} {client.CallbackUrl} [{(client.NotificationTypes != null ? string.Join(",", client.NotificationTypes) : "NA")}] with server {client.RegisterUrl}");
                }
                catch (Exception e)
                {
                    log.Error($"Failed registering Client {client.CallbackUrl} with server {client.RegisterUrl} - HttpException - Timeout or Invalid Server URL, {e}");
                }
            }
        }

        public static void Notify(NotificationType notificationType, params object[] data) =>
            Notify(new Notification(notificationType, data));

        /// <summary>
        /// Storing the data first means clients added afterwards are replayed the same payload this
        /// call dispatches.
        /// </summary>
        public static void Notify(NotificationType notification, bool registerCallback, params object[] data)
        {
            if (registerCallback)
                RegisterCallback(notification, data);
            Notify(notification, data);
        }

        /// <summary>
        /// Nothing is queued or kept when no online client subscribes to the type, so such a
        /// notification is lost unless it was also registered as a callback.
        /// </summary>
        public static void Notify(Notification notification)
        {
            if (notification == null) return;

            List<INotifyClient> clients;
            lock (serverSideClientSubscriptions)
                clients = serverSideClientSubscriptions.Where(x => x.IsOnline && x.NotificationTypes.Contains(notification.NotificationType)).ToList();
            if (clients.Count() == 0) return;

            if (log.IsDebugEnabled)
                log.Debug($"Dispatching Notification {notification.NotificationType} for {clients.Count()} online clients");
            queue.Enqueue(notification);
            startQueue();
        }

        /// <summary>
        /// Invokes in-process event handlers synchronously with a null sender; HTTP subscribers are
        /// not involved.
        /// </summary>
        public static void RaiseNotify(Notification notification) => NotifyEvent(null, notification);

        public static void NotifyPatch(NotificationType notificationType, params object[] data) =>
            NotifyPatch(new Notification(notificationType, data));

        public static void NotifyPatch(Notification notification)
        {
            // The subscriber check runs before CreatePatch, so no patch is built when nobody would
            // receive it.
            lock (serverSideClientSubscriptions)
                if (serverSideClientSubscriptions.Where(x => x.IsOnline && x.NotificationTypes.Contains(notification.NotificationType)).Count() == 0) return;

            // Fewer than two parameters means no patch is built and nothing is sent.
            if (notification == null || notification.ParameterCount < 2) return;

            try
            {
                Notify(notification.NotificationType, notification.CreatePatch());
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }

        public static void RegisterCallback(NotificationType notificationType, params object[] data)
        {
            log.Debug($"Register callback for {notificationType} with {data.Length} objects");
            lock (callbackData)
            {
                if (!callbackData.ContainsKey(notificationType))
                    callbackData.Add(notificationType, data);
                else
                    callbackData[notificationType] = data;
            }
        }

        /// <summary>
        /// Unlike Notify, this also counts clients currently marked offline.
        /// </summary>
        public static bool HasClientsWithAnyType(params NotificationType[] types)
        {
            lock (serverSideClientSubscriptions)
                return serverSideClientSubscriptions.Any(x => x.NotificationTypes.Any(y => types.Contains(y)));
        }

        /// <summary>
        /// The lock on the queue ensures one worker at a time; while one exists, callers only
        /// signal the event. queueTask holds the continuation, which clears the field when the
        /// worker ends, so the next call starts a new worker.
        /// </summary>
        static void startQueue()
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
                        // Resetting before checking the count means an item enqueued in between is
                        // either seen by the check or its Set arrives after the reset and ends the
                        // wait, so no notification is left behind.
                        queueEvent.Reset();
                        if (queue.Count == 0)
                        {
                            // With no timeout, an idle worker sleeps until startQueue signals it.
                            queueEvent.WaitOne();
                            continue;
                        }

                        while (queue.Count > 0)
                        {
                            // Notifications are handled one after another; each notify waits until
                            // every matching client has returned, so order is kept across
                            // notifications.
                            if (queue.TryDequeue(out Notification notification))
                                notify(notification);
                        }
                    }
                }, ct)
                    .ContinueWith((t) =>
                    {
                        if (t.IsFaulted)
                            log.Error("Notification Queue Task Faulted", t.Exception);
                        if (t.IsCanceled)
                            log.Info("Notification Queue Task Canceled");
                        // IsCompleted is true for every final state, so this line is also logged
                        // after a fault or cancellation.
                        if (t.IsCompleted)
                            log.Info("Notification Queue Task Completed");

                        queueTask = null;
                    });
            }
        }

        /// <summary>
        /// Requests cancellation, which the loop sees only between passes, and after a two-second
        /// grace period releases the task only if it has finished; otherwise the field is left set.
        /// </summary>
        static void stopQueue()
        {
            if (queueTask == null)
                return;

            queueTaskCancel.Cancel(false);
            Thread.Sleep(2000);
            if (queueTask.IsCanceled || queueTask.IsCompleted)
            {
                queueTask.Dispose();
                queueTask = null;
            }
        }

        /// <summary>
        /// Subscribers are read again at dispatch time, so clients added or taken offline since
        /// Notify queued the item are taken into account.
        /// </summary>
        static void notify(Notification notification)
        {
            List<INotifyClient> clients;
            lock (serverSideClientSubscriptions)
                clients = serverSideClientSubscriptions.Where(x => x.IsOnline && x.NotificationTypes.Contains(notification.NotificationType)).ToList();
            Parallel.ForEach(clients, (client) =>
            {
                try
                {
                    client.Notify(notification);
                }
                catch (Exception e)
                {
                    // A client whose Notify throws is marked offline and skipped by later
                    // dispatches until AddClient sets it online again.
                    log.Error(e);
                    client.IsOnline = false;
                }
            });
        }
    }
}
