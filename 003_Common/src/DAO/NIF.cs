/*
 * Reads events, participants and teams from an external API. Each kind of data has a Stream method
 * that sends a GET through requestException and returns the response. A typed twin runs that
 * stream through DeserializeStream. The single-event lookup reads an array and keeps its first
 * element. The client's base comes from the externalapi_connection setting combined with Nif.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;

using Common.EQ.NIF;

using log4net;

namespace Common.DAO
{
    public class NIF : Base
    {
        private static NIF instance;

        public static NIF Instance
        {
            get
            {
                if (instance == null)
                    instance = new NIF(Config.GetAppSetting("externalapi_connection", "http://app001.svc.example:9006"));
                return instance;
            }
        }

        private readonly HttpClient client;

        static readonly ILog log = LogManager.GetLogger(typeof(NIF));

        public NIF(string connection)
        {
            // Path.Combine adds a separator between connection and Nif only if connection does not
            // already end with one.
            client = new HttpClient
            {
                BaseAddress = new Uri(Path.Combine(connection, "Nif")),
                Timeout = new TimeSpan(0, 0, 0, 30)
            };
        }


        public Stream GetISonenEventsForOrgStream(int OrgId, DateTime? from = null)
        {
            // A missing from date leaves startDate empty. A given date is written as yyyy-MM-dd,
            // so its time of day is dropped.
            var path = $"/GetISonenEventsForOrg?startDate={(from?.ToString(("yyyy-MM-dd")) ?? "")}&orgId={OrgId}";
            return requestException(client, path, HttpMethod.Get);
        }
        public EventSearchResult[] GetISonenEventsForOrg(int OrgId, DateTime? from = null)
        {
            return DeserializeStream<EventSearchResult[]>(GetISonenEventsForOrgStream(OrgId,from));
        }


        public Stream GetISonenEventStream(string eventId)
        {
            // eventId is appended without escaping, as in the participant calls below.
            var path = "/GetISonenEvent?eventId=" + eventId;
            return requestException(client, path, HttpMethod.Get);
        }
        public EventSearchResult GetISonenEvent(string eventId)
        {
            // The endpoint's body is read as an array. An empty array gives null through
            // FirstOrDefault.
            return DeserializeStream<EventSearchResult[]>(GetISonenEventStream(eventId)).FirstOrDefault();
        }

        public Stream GetISonenParticipantsStream(string eventId)
        {
            var path = "/GetISonenParticipants?eventId=" + eventId;
            return requestException(client, path, HttpMethod.Get);
        }
        public ParticipantsResponse GetISonenParticipants(string eventId)
        {
            // Unlike the event calls, the response is deserialized as a single
            // ParticipantsResponse object.
            return DeserializeStream<ParticipantsResponse>(GetISonenParticipantsStream(eventId));
        }

        public Stream GetIsonenParticipantsTeamStream(string eventId)
        {
            var path = "/GetISonenParticipantsTeams?eventId=" + eventId;
            return requestException(client, path, HttpMethod.Get);
        }
        public ParticipantTeamResponse GetIsonenParticipantsTeam(string eventId)
        {
            return DeserializeStream<ParticipantTeamResponse>(GetIsonenParticipantsTeamStream(eventId));
        }
    }
}
