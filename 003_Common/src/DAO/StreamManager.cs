/*
 * Builds query-string paths for a remote HTTP service and sends each one through the inherited
 * requestException helper, using a single HttpClient bound to a configured base address. Methods
 * that return a Stream hand back the raw response. The typed wrappers pass that stream to the
 * inherited DeserializeStream to get lists or a response object. A lazily created shared instance
 * reads its address from the "sms_connection" setting. Transactions built by
 * CreateDefaultTIMMTransaction can be sent with SendTransaction.
 */
using Common.EQ.Responses;
using Common.Timing.StreamManager;
using EQ.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Web;

namespace Common.DAO
{
    public class StreamManager : Base
    {
        private readonly string baseUrl;
        private static StreamManager instance;
        /// <summary>
        /// The instance is created on first access, and later calls reuse it and its client, so the
        /// setting is not read again.
        /// </summary>
        public static StreamManager Instance { get { if (instance == null) { instance = new StreamManager(Config.GetAppSetting("sms_connection", "http://app001.services.example:8002")); } return instance; } }

        private readonly HttpClient client;

        protected StreamManager(string baseurl)
        {
            baseUrl = baseurl;
            client = new HttpClient() { BaseAddress = new Uri(baseUrl) };
        }

        public List<DeviceTransaction> GetTransactions(List<string> aliases, DateTime transDate, int fromUID, int count)
        {
            // Joins the aliases with commas into one StationAlias value, so ["A","B"] becomes
            // "A,B", and then calls the string overload below.
            return DeserializeStream<List<DeviceTransaction>>(GetTransactions(String.Join(",", aliases), transDate, fromUID, count));
        }

        public List<DeviceStatus> GetDeviceStatus(string devices = "")
        {
            return DeserializeStream<List<DeviceStatus>>(GetDevicestatusStream(devices));
        }

        public Stream GetDevicestatusStream(string devices = "")
        {
            // With no devices, the path ends in a bare "id" key with no value; otherwise the text
            // is appended after "=", so "7" gives "/Api/Devices?id=7".
            var path = "/Api/Devices?id" + (string.IsNullOrEmpty(devices) ? "" : "=" + devices);
            return requestException(client, path, HttpMethod.Get);
        }

        public Stream EQTPReplay(List<string> devices, string from, string to)
        {
            // Device ids are joined with semicolons, and from and to are inserted exactly as
            // given.
            var path = string.Format("Api/Manager/Replay?device={0}&timeFrom={1}&timeTo={2}", string.Join(";", devices), from, to);
            return requestException(client, path, HttpMethod.Get);
        }


        public Stream GetTransactions(string stationAlias, DateTime transDate, int fromUID, int count)
        {
            // The date is formatted with the invariant culture, so the query does not depend on
            // the machine's locale; count fills both Count and Limit.
            var path = string.Format("GetTransactionDataExt?StationAlias={0}&TransDate={1}&FromUID={2}&Count={3}&Limit={3}", new object[] {
                stationAlias, transDate.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) , fromUID, count });
            return requestException(client, path, HttpMethod.Get);
        }

        public Stream ReloadConsolidation()
        {
            var path = "Api/Manager/ReloadConsolidation";
            return requestException(client, path, HttpMethod.Get);
        }

        public Stream AddTransaction(Transaction trans)
        {
            // Time keeps milliseconds here. TransContent is URL-encoded, so the '#' and ':' that
            // CreateDefaultTIMMTransaction puts into it do not break the query.
            var path = string.Format("AddTransaction?DeviceID={0}&Time={1}&UUID={2}&BibTag={3}&TransType={4}&TransContent={5}&TUID={6}&Version={7}", new object[] {
                trans.DeviceId , trans.Time.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), trans.UUID, trans.BibTag, trans.TransType,HttpUtility.UrlEncode(trans.TransContent), trans.TUID, trans.Version});
            return requestException(client, path, HttpMethod.Get);
        }

        public AddTransactionResponse SendTransaction(Transaction trans)
        {
            return DeserializeStream<AddTransactionResponse>(AddTransaction(trans));
        }

        private Transaction createDefaultTransaction(string type, DateTime time, int bib = 0, string transContent = "")
        {
            // Every field is set to an empty or zero value except time, type, content and bib,
            // which is stored as text; Version is fixed to "Manager".
            return new Transaction() { BibTag = bib.ToString(), DeviceId = "", Time = time, TransContent = transContent, TransType = type, UUID = string.Empty, TUID = 0, Version = "Manager", DeltakerUID = 0, ArrangementUID = 0 };
        }

        public Transaction CreateDefaultTIMMTransaction(DateTime time, int bib = 0, int? stationId = null, int? contestantId = null)
        {
            // The content is built from whichever ids are given, joined with '#': stationId 3 and
            // contestantId 9 give "STASJONSUID:3#DELTAKERUID:9", and neither id gives an empty
            // string.
            var contList = new List<string>();
            if (stationId != null) contList.Add(string.Format("STASJONSUID:{0}",stationId.Value));
            if (contestantId != null) contList.Add(string.Format("DELTAKERUID:{0}", contestantId.Value));
            return createDefaultTransaction("TIMM", time, bib, String.Join("#", contList));
        }
    }
}
