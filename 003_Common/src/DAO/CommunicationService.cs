/*
 * Wraps a remote communication HTTP service for sending messages and querying messages by
 * recipient. The shared instance is created lazily and reads its base address from the
 * cs_connection setting. Each method builds a relative path and sends it through the inherited
 * requestException helper on one HttpClient, then returns the raw response stream. Sends post the
 * message serialized as UTF-8 JSON. The recipient query can return that stream directly or pass it
 * through DeserializeStream to get a list of CommunicationItem.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using Common.EQ.Messages;
using Common.Tools;

#endregion

namespace Common.DAO
{
    public class CommunicationService : Base
    {
        private readonly string baseUrl;
        private static CommunicationService instance;

        /// <summary>
        /// Created on first access. With the empty default, a missing cs_connection setting makes
        /// the constructor throw here, so the first caller receives the ArgumentNullException.
        /// </summary>
        public static CommunicationService Instance
        {
            get
            {
                if (instance == null)
                    instance = new CommunicationService(Config.GetAppSetting("cs_connection", ""));
                return instance;
            }
        }

        private readonly HttpClient client;

        /// <summary>
        /// Protected, so code outside subclasses reaches the service through Instance. The address
        /// is given to Uri unchanged, so relative paths such as api/Sms/Send resolve against it by
        /// the normal Uri rules.
        /// </summary>
        protected CommunicationService(string baseurl)
        {
            if (String.IsNullOrEmpty(baseurl))
            {
                throw new ArgumentNullException("baseurl", "The baseurl cannot be null or empty");
            }
            this.baseUrl = baseurl;

            client = new HttpClient
            {
                BaseAddress = new Uri(this.baseUrl)
            };
        }

        public Stream SendSMS(SMSMessage msg)
        {
            var path = "api/Sms/Send";
            var content = new StringContent(JsonTools.Serialize(msg), Encoding.UTF8, "application/json");
            var resp = requestException(client, path, HttpMethod.Post, content);
            return resp;
        }

        /// <summary>
        /// Same flow as SendSMS; only the endpoint path differs.
        /// </summary>
        public Stream SendEmail(SMSMessage msg)
        {
            var path = "api/Email/Send";
            var content = new StringContent(JsonTools.Serialize(msg), Encoding.UTF8, "application/json");
            var resp = requestException(client, path, HttpMethod.Post, content);
            return resp;
        }


        public List<CommunicationItem> GetMessagesByRecipient(string recipient, int newerThanMinutes = 60)
        {
            return DeserializeStream<List<CommunicationItem>>(GetMessagesByRecipientStream(recipient, newerThanMinutes));
        }

        public Stream GetMessagesByRecipientStream(string recipient, int newerThanMinutes = 60)
        {
            // The recipient is percent-escaped so characters such as @ or & cannot split the
            // query. newerThanMinutes is written as a plain integer and is 60 unless given.
            string path = string.Format("api/Message/MessagesByRecipient?recipient={0}&newerThanMinutes={1}", Uri.EscapeDataString(recipient), newerThanMinutes);
            var contents = requestException(client, path, HttpMethod.Get);

            return contents;
        }
    }
}
