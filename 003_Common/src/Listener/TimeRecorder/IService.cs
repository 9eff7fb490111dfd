/*
 * Declares a WCF REST contract with a status probe and two ways to submit a time-recorder
 * transaction: a POST whose raw body is passed through as a stream, or a GET with each field in
 * the query string.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Net.Http;

namespace Common.Listener.TimeRecorder
{
    [ServiceContract]
    public interface IService
    {
        [OperationContract]
        [WebInvoke(Method = "GET", UriTemplate = "/Status", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int Status();

        /// <summary>
        /// A lone Stream parameter receives the request body unparsed, so the implementation must
        /// read and decode it itself.
        /// </summary>
        [OperationContract]
        [System.ServiceModel.Web.WebInvoke(UriTemplate = "/TimeRecorder/Transaction", Method = "POST", BodyStyle = WebMessageBodyStyle.WrappedRequest)]
        int AddPostTransaction(Stream streamdata );

        /// <summary>
        /// Query values bind to parameters by name, so Time and TUID must convert to DateTime and
        /// ulong. The int result is returned as JSON.
        /// </summary>
        [OperationContract]
        [WebInvoke(UriTemplate = "/TimeRecorder/Transaction?" +
            "DeviceId={DeviceId}&" +
            "BibTag={BibTag}&" +
            "Time={Time}&" +
            "TransType={TransType}&" +
            "UUID={UUID}&" +
            "TUID={TUID}&" +
            "TransContent={TransContent}&" +
            "Version={Version}",
            Method = "GET",
            ResponseFormat=WebMessageFormat.Json)]
        int AddGetTransaction(string DeviceId, string BibTag, DateTime Time, string TransType, string TransContent = "", string UUID="", ulong TUID = 0, string Version = "");

    }


}
