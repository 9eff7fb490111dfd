/*
 * Forwards notifications to a hub over HTTP, building each target URL from a format template whose
 * slots take a key ({0}), an event id ({1}) and a suffix ({2}). Notify picks a handler by
 * notification type; the handler chooses which parameter is the payload and which is the event id,
 * turns the payload into JSON content and calls the base class Send with the built URL. Gzip,
 * JustTimeData and EncodeJsonAsString flags are read once from the parameters in the constructor
 * and shape every later payload.
 */
using Common.DAO;
using Common.EQEnums;
using Common.General.Configs;
using Common.Tools;
using Common.Timing.Communication;
using Common.Timing.Data;
using Common.JsonConverters;
using log4net;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace Common.CaldeTra.Classes
{
    /// <summary>
    /// The base class receives only the base address of the template, while this class keeps the
    /// full template in url for per-message formatting.
    /// </summary>
    public class HubClient : BaseClient, INotifyClient
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(HubClient));

        /// <summary>
        /// Prepended to the ranked and start-time suffixes when JustTimeData is set, e.g.
        /// "JTDRankedTimes".
        /// </summary>
        private const string JTDPREFIX = "JTD";
        private readonly bool isJustTimeData;
        private readonly bool encodeJsonAsString;
        private readonly bool isZipped;
        private readonly string url;

        public string Identifier
        {
            // Built from the base address, method and types joined with '-'; the setter discards
            // any value.
            get => $"{client.BaseAddress}:{((INotifyClient)this).HttpMethod}:{string.Join("-", NotificationTypes)}";
            set { }
        }

        public string Url
        {
            get => client?.BaseAddress.ToString();
            set { }
        }

        public EQEnums.NotificationType[] NotificationTypes { get; set; }

        /// <summary>
        /// Defaults to true here, unlike NotifyClient; nothing in this class reads it.
        /// </summary>
        public bool CallbackDisabled { get; set; } = true;

        public SystemNotificationClientParameters Parameters { get; set; }

        public HubClient(string url, EQEnums.NotificationType[] types, HttpMethod httpMethod = null, int timeout = 1, SystemNotificationClientParameters parameters = null) :
                                                                                            base(BaseClient.GetBaseAddress(url), httpMethod, timeout)  //NB! the base url is given in notify client request!
        {
            NotificationTypes = types;
            this.url = url;
            Parameters = parameters;
            // Contains matches a case-insensitive prefix, so a parameter "gzipLevel" also turns
            // zipping on; a null parameter set leaves all three flags false.
            isZipped = Parameters?.Contains("Gzip") ?? false;
            isJustTimeData = Parameters?.Contains("JustTimeData") ?? false;
            encodeJsonAsString = Parameters?.Contains("EncodeJsonAsString") ?? false;
        }

        /// <summary>
        /// Config-built clients always subscribe to these four types with GET; an empty timeout
        /// becomes 1 and a non-numeric one makes int.Parse throw. Parameters split on ';' dropping
        /// empty pieces, so "Gzip;JustTimeData" sets two flags.
        /// </summary>
        public HubClient(ConfigClient he) : this(he.url, new EQEnums.NotificationType[] {EQEnums.NotificationType.EventChanged,
                                                                                         EQEnums.NotificationType.ContestantsUpdated ,
                                                                                         EQEnums.NotificationType.ContestantsDeleted ,
                                                                                         EQEnums.NotificationType.HeatPlan},
                                                 HttpMethod.Get, int.Parse(string.IsNullOrEmpty(he.timeout) ? "1" : he.timeout), new SystemNotificationClientParameters(he.parameters?.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)))
        {
        }

        /// <summary>
        /// Copies the hub element's fields into a ConfigClient and reuses that constructor.
        /// </summary>
        public HubClient(LiveHubConfig.HubElement he) : this(new ConfigClient() { timeout = he.Timeout, url = he.Url, type = he.Type, parameters = he.Parameters }) { }

        private string getUrl(int eventId, string prefix = "")
        {
            // With the template "{0}/{1}/{2}", event 42 and prefix "EventChanged", this yields
            // "EQLive/42/EventChanged".
            return string.Format(url, "EQLive", eventId, prefix);
        }

        private void handleEventChanged(Notification notification)
        {
            // The first parameter is the arrangement itself; its UID serves as the event id.
            Arrangement evt = notification.GetParameterAtIndex<Arrangement>();
            var content = new StringContent(JsonTools.Serialize("EventChanged"), Encoding.UTF8, "application/json");
            // Two posts in this order: a JSON string marker to the event URL with an empty suffix,
            // then the full arrangement to the "EventChanged" suffix.
            Send(content, EQEnums.NotificationType.EventChanged, false, getUrl(evt.UID));
            Send(notification.GetParameterAsStringContent(0, isZipped), notification.NotificationType, true, getUrl(evt.UID, "EventChanged")); //Spesific request, given full json call back.
        }

        private void handleContestantsUpdated(Notification notification)
        {
            int eventId = notification.GetParameterAtIndex<int>();
            // Parameter 0 is the event id and parameter 1 the payload; only this handler,
            // EventChanged and the ranked-time path apply the Gzip flag.
            Send(notification.GetParameterAsStringContent(1, isZipped), notification.NotificationType, true, getUrl(eventId, "ContestantsChanged"));
        }

        private void handleContestantsDeleted(Notification notification)
        {
            int eventId = notification.GetParameterAtIndex<int>();
            Send(notification.GetParameterAsStringContent(1), notification.NotificationType, true, getUrl(eventId, "ContestantsDeleted"));
        }

        private void handleHeatStatus(Notification notification)
        {
            int eventId = notification.GetParameterAtIndex<int>();
            Send(notification.GetParameterAsStringContent(1), notification.NotificationType, true, getUrl(eventId, "HeatStatus"));
        }

        private StringContent createJustTimeData(Notification notification)
        {
            // Strips the Deltaker, StasjonsOppsett and Arrangement properties from every
            // serialized object via a resolver modifier.
            var ignorePropertiesconverter = new IgnorePropertiesConverter(nameof(Contestant.Deltaker), nameof(Contestant.StasjonsOppsett), nameof(Tid.Arrangement));
            var options = new JsonSerializerOptions
            {
                TypeInfoResolver = new System.Text.Json.Serialization.Metadata.DefaultJsonTypeInfoResolver
                {
                    Modifiers = { ignorePropertiesconverter.Modify }
                }
            };

            // Parameter 1 is first turned into a List<Tid> and then reserialized with these
            // options, so the modifier applies even when it arrived as a JsonElement.
            return notification.GetParameterAsStringContent<System.Collections.Generic.List<Tid>>(1, isZipped, options: options);
        }

        private void handleRankedTimes(Notification notification)
        {
            string prefix = isJustTimeData ? JTDPREFIX : string.Empty;

            string notificationType;

            // Maps each type to its URL suffix; any other type throws, though Notify routes only
            // these three here.
            switch (notification.NotificationType)
            {
                case EQEnums.NotificationType.RankedTime:
                    notificationType = "RankedTimes";
                    break;
                case EQEnums.NotificationType.RankedRecentTime:
                    notificationType = "RankedRecentTimes";
                    break;
                case EQEnums.NotificationType.StartingTime:
                    notificationType = "Starttimes";
                    break;
                default:
                    throw new Exception("Type not supported in handleRankedTimes");
            }

            var addition = prefix + notificationType;

            // JustTimeData wins over EncodeJsonAsString, which is not applied on that path.
            StringContent content = isJustTimeData ? createJustTimeData(notification) : notification.GetParameterAsStringContent(1, isZipped, encodeJsonAsString: encodeJsonAsString);

            Send(content, notification.NotificationType, true, getUrl(notification.GetParameterAtIndex<int>(), addition)); //Spesific request, given full json call back.
        }

        /// <summary>
        /// Notification.NotificationType is ShootingAdded.
        /// Sends the second parameter to the url with key EQLiveLiveShooting and the event id from the first parameter.
        /// </summary>
        /// <param name="notification"></param>
        public void handleShootingAdded(Notification notification)
        {
            // The event id is read as a string here, and the URL suffix is empty.
            var eventId = notification.GetParameterAtIndex<string>(0);
            Send(notification.GetParameterAsStringContent(1), notification.NotificationType, true, string.Format(url, "EQLiveLiveShooting", eventId, string.Empty));
        }

        /// <summary>
        /// Notification.NotificationType is EQDeviceStatus.
        /// Sends the first parameter unserialized to the url with key EQDeviceStatus.
        /// </summary>
        /// <param name="notification"></param>
        public void handleEQDeviceStatus(Notification notification)
        {
            // With serialize false the first parameter's ToString text is sent as is, never
            // zipped, to a URL whose event-id and suffix slots are empty.
            Send(notification.GetParameterAsStringContent(0, false,1024, null, false), notification.NotificationType, true, string.Format(url, "EQDeviceStatus", string.Empty, string.Empty));
        }

        private void handleWithParameterEventUID(Notification notification, string key, bool serialize = true)
        {
            var eventId = notification.GetParameterAtIndex<int>(0);
            // Never zipped; when serialize is false the parameter's ToString text is sent instead
            // of its JSON.
            Send(notification.GetParameterAsStringContent(1, false, 1024, null, serialize, encodeJsonAsString), notification.NotificationType, true, string.Format(url, key, eventId, string.Empty));
        }

        /// <summary>
        /// Sends the notification to the url named after its notification type,
        /// with the event id from the first parameter when it has one.
        /// </summary>
        public void handleGeneralNotification(Notification notification)
        {
            // Cases: no parameters gives null content and id 0; a non-int first parameter becomes
            // the content with id 0; an int first parameter plus a second uses the second as
            // content; an int alone sends null content.
            StringContent content = null;
            int eventId = 0;

            if (notification.ParameterCount > 0)
            {
                // A failed read leaves eventId at 0 and treats that parameter as the payload.
                if (!notification.TryGetParameterAtIndex<int>(0, out eventId))
                {
                    content = notification.GetParameterAsStringContent(0);
                } else if (notification.ParameterCount > 1)
                {
                    content = notification.GetParameterAsStringContent(1);
                }
            }

            // The suffix is the enum name, e.g. id 0 and a type Foo give "EQLive/0/Foo" with the
            // template above.
            Send(content, notification.NotificationType, true, getUrl(eventId, notification.NotificationType.ToString()));
        }


        private void handleQuariVik(Notification notification)
        {
            // Reverses the usual order: content is parameter 0 and the event id, read as a string,
            // is parameter 1.
            var content = notification.GetParameterAsStringContent(0);
            var eventId = notification.GetParameterAtIndex<string>(1);

            Send(content, notification.NotificationType, true, string.Format(url, "QuariVik", eventId, string.Empty));
        }

        public void Notify(Notification notification)
        {
            // Exceptions from handlers or Send are not caught here, unlike NotifyClient.Notify;
            // any type not listed goes to handleGeneralNotification.
            switch (notification.NotificationType)
            {
                case EQEnums.NotificationType.EventChanged:
                    handleEventChanged(notification);
                    break;

                case EQEnums.NotificationType.ContestantsUpdated:
                    handleContestantsUpdated(notification);
                    break;

                case EQEnums.NotificationType.ContestantsDeleted:
                    handleContestantsDeleted(notification);
                    break;


                case EQEnums.NotificationType.RankedTime:
                case EQEnums.NotificationType.StartingTime:
                case EQEnums.NotificationType.RankedRecentTime:
                    handleRankedTimes(notification);
                    break;

                case EQEnums.NotificationType.HeatPlan:
                    handleHeatStatus(notification);
                    break;
                
                case EQEnums.NotificationType.ShootingAdded:
                    handleShootingAdded(notification);
                    break;

                case EQEnums.NotificationType.HeatDone:
                    handleWithParameterEventUID(notification, "HeatDone");
                    break;

                case EQEnums.NotificationType.EQDeviceStatus:
                    handleEQDeviceStatus(notification);
                    break;

                case EQEnums.NotificationType.ParticipantImported:
                    handleWithParameterEventUID(notification, "ParticipantImported", false);
                    break;

                case EQEnums.NotificationType.EventNotification:
                    handleWithParameterEventUID(notification, "EventNotification", false);
                    break;

                case EQEnums.NotificationType.QuariVik:
                    handleQuariVik(notification);
                    break;
                
                default:
                    handleGeneralNotification(notification);
                    break;
            }
        }
    }
}
