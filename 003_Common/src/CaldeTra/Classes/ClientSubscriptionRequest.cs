/*
 * Describes one subscription to notifications: where the subscription is posted, the callback
 * address, HTTP method, notification types, free-form parameters and client kind. SendSubscription
 * serializes the whole request as JSON and posts it to a NotifyServer. ToINotifyClient turns the
 * request into a concrete client chosen by ClientType. Equality and hashing use only the register
 * URL, callback URL, method text and the notification types.
 */
using Common.EQEnums;
using Common.Tools;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Common.CaldeTra.Classes
{
    public class ClientSubscriptionRequest
    {
        public System.Uri RegisterUrl { get; set; }

        public string HttpMethod { get; set; }

        public NotificationType[] NotificationTypes { get; set; }

        public string CallbackUrl { get; set; }

        public string[] Parameters { get; set; }

        public virtual string Payload { get; set; }

        /// <summary>
        /// Default of 10 reaches only the hub, event-filter and default clients; the other two
        /// constructors take no timeout.
        /// </summary>
        public int Timeout { get; set; } = 10;

        public NotifyClientType ClientType { get; set; }

        public bool CallbackDisabled { get; set; }

        public int FailedConnectionAttempts { get; set; }

        public ClientSubscriptionRequest() { }

        public INotifyClient ToINotifyClient()
        {
            INotifyClient client;

            // The ranking-engine and system-status clients are built from the callback URL alone
            // (plus Payload), so HttpMethod, Timeout, NotificationTypes and Parameters are dropped
            // for them.
            switch (ClientType)
            {
                case NotifyClientType.HubClient:
                    // The HttpMethod constructor throws when the method string is null or empty,
                    // so those clients need HttpMethod set.
                    client = new HubClient(CallbackUrl, NotificationTypes, new HttpMethod(HttpMethod), Timeout, new SystemNotificationClientParameters(Parameters));
                    break;
                case NotifyClientType.RankingEngineClient:
                    client = new RankingEngineClient(CallbackUrl, Payload);
                    break;
                case NotifyClientType.SystemStatusClient:
                    client = new SystemStatusClient(CallbackUrl);
                    break;
                case NotifyClientType.EventFilterClient:
                    client = new EventFilterClient(CallbackUrl, NotificationTypes, new HttpMethod(HttpMethod), Timeout, new SystemNotificationClientParameters(Parameters));
                    break;
                default:
                    // Any ClientType not listed above falls here, and only this branch copies
                    // CallbackDisabled onto the client.
                    client = new NotifyClient(CallbackUrl, NotificationTypes, new HttpMethod(HttpMethod), Timeout) { CallbackDisabled = CallbackDisabled };
                    break;
            }

            return client;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ClientSubscriptionRequest;

            // Types are compared as comma-joined text, so order matters: [A,B] and [B,A] are
            // unequal; Timeout, Parameters and ClientType are ignored.
            return other != null && other.RegisterUrl == this.RegisterUrl && other.CallbackUrl == this.CallbackUrl &&
                   other.HttpMethod == this.HttpMethod && string.Join(",", other.NotificationTypes) == string.Join(",", NotificationTypes);
        }

        public override int GetHashCode()
        {
            // XORs the same four fields Equals compares, so equal requests hash alike;
            // RegisterUrl, CallbackUrl and HttpMethod must be non-null or this throws.
            return RegisterUrl.GetHashCode() ^ CallbackUrl.GetHashCode() ^ HttpMethod.GetHashCode() ^ string.Join(",", NotificationTypes).GetHashCode();
        }

        public virtual Task<HttpResponseMessage> SendSubscription(NotifyServer server)
        {
            // The empty relative URI sends the post to the server's BaseAddress.
            return server.PostAsync(string.Empty, new StringContent(JsonTools.Serialize(this), Encoding.UTF8, "application/json"));
        }
    }
}
