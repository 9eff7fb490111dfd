/*
 * Read-only record pairing HTTP content with its target URL and notification type, all set once in
 * the constructor.
 */
using Common.EQEnums;
using System.Net.Http;

namespace Common.CaldeTra.Classes
{
    internal class NotificationItem
    {
        public NotificationItem(HttpContent httpContent, string url, NotificationType notificationType)
        {
            this.HttpContent = httpContent;
            this.Url = url;
            this.NotificationType = notificationType;
        }

        public HttpContent HttpContent { get; }
        public string Url { get; }
        public NotificationType NotificationType { get; }
    }
}
