/*
 * Generic callback client: on notify it posts the whole notification as JSON when the method is
 * POST, otherwise sends an empty JSON body, always to the base address. A failed send is logged
 * and marks the client offline instead of propagating. Two clients are equal when their base
 * address and method match.
 */
using Common.EQEnums;
using Common.Tools;
using System;
using System.Net.Http;
using System.Text;


namespace Common.CaldeTra.Classes
{
    public class NotifyClient : BaseClient, INotifyClient
    {
        public string Url { get => client?.BaseAddress.ToString(); set { } }

        public string Identifier { get => $"{client.BaseAddress}:{((INotifyClient)this).HttpMethod}:{string.Join("-", NotificationTypes)}"; set { } }

        public NotificationType[] NotificationTypes { get; set; }

        public bool CallbackDisabled { get; set; }

        public SystemNotificationClientParameters Parameters { get; set; }

        /// <summary>
        /// The URL goes straight to the base class, unlike HubClient, which passes only its base
        /// address.
        /// </summary>
        public NotifyClient(string url, NotificationType[] types, HttpMethod httpMethod = null, int timeout = 1) : base(url, httpMethod, timeout)
        {
            NotificationTypes = types;
        }

        public virtual void Notify(Notification notification)
        {
            var content = new StringContent(string.Empty, Encoding.UTF8, "application/json");

            // Only POST carries the serialized notification; any other method sends an empty body.
            if (HttpMethod == HttpMethod.Post)
                content = new StringContent(JsonTools.Serialize(notification), Encoding.UTF8, "application/json");

            try
            {
                // An empty URL targets the client's base address.
                Send(content, notification.NotificationType, true, "");
            }
            catch(Exception e)
            {
                log.Error(e);
                IsOnline = false;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as NotifyClient;

            // NotificationTypes is not compared, although Identifier includes it.
            return other != null && other.client.BaseAddress == this.client.BaseAddress && other.HttpMethod == HttpMethod;
        }

        public override int GetHashCode()
        {
            return this.client.BaseAddress.GetHashCode() ^ HttpMethod.GetHashCode();
        }
    }
}
