/*
 * Sends device registration, device deregistration and group creation requests to a remote service
 * over one HttpClient, passing each path to the inherited requestException helper. The shared
 * instance is created on first access from the "traccar_connection" setting. Because that setting
 * defaults to empty, the constructor throws unless the setting is present.
 */
using System;
using System.IO;
using System.Net.Http;

namespace Common.DAO
{
    public class Traccar : Base
    {
        private readonly string baseUrl;
        private static Traccar instance;
        public static Traccar Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Traccar(Config.GetAppSetting<string>("traccar_connection", ""));
                }
                return instance;
            }
        }
        private readonly HttpClient client;

        protected Traccar(string baseurl)
        {
            // This check runs before new Uri is called, so a missing setting gives an
            // ArgumentNullException that names baseurl.
            if (String.IsNullOrEmpty(baseurl))
                throw new ArgumentNullException("baseurl", "The baseurl cannot be null or empty");
            baseUrl = baseurl;
            client = new HttpClient() { BaseAddress = new Uri(baseUrl) };
        }

        public Stream RegisterDevice(string deviceId, string deviceName)
        {
            return requestException(client, "/Device/RegisterDevice?deviceId=" + deviceId + "&deviceName=" + Uri.EscapeDataString(deviceName), HttpMethod.Get);
        }

        public Stream DeregisterDevice(string deviceId)
        {
            // This call is sent as DELETE, while registration and group creation use GET.
            return requestException(client, "/Device/DeregisterDevice?deviceId=" + deviceId, HttpMethod.Delete);
        }

        public void CreateGroup(string groupname)
        {
            // The response stream is discarded, and callers get no result.
            requestException(client, "/group/CreateGroup?groupname=" + Uri.EscapeDataString(groupname), HttpMethod.Get);
        }
    }
}
