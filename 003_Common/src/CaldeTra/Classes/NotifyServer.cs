/*
 * HttpClient whose equality and hash depend only on BaseAddress, so servers with the same address
 * compare equal; GetHashCode throws while BaseAddress is null. ClientSubscriptionRequest posts
 * subscriptions through it.
 */
using System.Net.Http;

namespace Common.CaldeTra.Classes
{
    public class NotifyServer : HttpClient
    {
        public NotifyServer() : base()
        {
        }

        public NotifyServer(HttpMessageHandler handler) : base(handler)
        {

        }

        public NotifyServer(HttpMessageHandler handler, bool disposeHandler) : base(handler, disposeHandler)
        {
        }

        public override bool Equals(object obj)
        {
            var other = obj as NotifyServer;

            return other != null && other.BaseAddress == this.BaseAddress;
        }

        public override int GetHashCode()
        {
            return BaseAddress.GetHashCode();
        }
    }
}
