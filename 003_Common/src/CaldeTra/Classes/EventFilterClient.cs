/*
 * Restricts TransactionInfo notifications to transactions whose ArrangementUID appears in a
 * configured id list before passing them to the NotifyClient base; every other notification type
 * is forwarded unchanged.
 */
using EQ.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using Common;
using Common.CaldeTra;

namespace Common.CaldeTra.Classes
{
    public class EventFilterClient : NotifyClient
    {
        List<int> eventIds = new List<int>();
        SystemNotificationClientParameters parameters;

        public EventFilterClient(string url, EQEnums.NotificationType[] types, HttpMethod httpMethod = null, int timeout = 10, SystemNotificationClientParameters parameters = null) : base(url, types, httpMethod, timeout)
        {
            this.parameters = parameters;

            // "eventids" is a comma-separated list, e.g. "3,7" gives [3, 7]; when it is absent the
            // list stays empty and no filtering happens.
            if (parameters.TryGetParameterValue<string>("eventids", out string ids))
                eventIds = ids.Split(',').Select(x=> int.Parse(x)).ToList();
        }

        Notification filterEvents(Notification notification)
        {
            if (eventIds.Count == 0)
                return notification;

            // If the first parameter is not a List<Transaction>, null is returned and Notify drops
            // the notification rather than forwarding it unfiltered.
            if (!notification.TryGetParameterAtIndex<List<Transaction>>(0, out List<Transaction> transactions))
                return null;

            // The filtered list is written into Parameters of the same notification object that
            // was passed in.
            notification.Parameters = new object[] { transactions.FindAll(x => eventIds.Contains(x.ArrangementUID)) };
            return notification;
        }

        public override void Notify(Notification notification)
        {
            if (notification.NotificationType == EQEnums.NotificationType.TransactionInfo)
            {
                var filteredNotification = filterEvents(notification);
                if (filteredNotification != null)
                {
                    base.Notify(filteredNotification);
                }
            }
            else
                base.Notify(notification);
        }
    }
}
