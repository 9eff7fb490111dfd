/*
 * Declares a WCF web GET that returns a camera image stream for a camera id, a time and a res
 * query value.
 */
using System.Collections.Concurrent;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace ImageServer.Webservice
{
	[ServiceContract]
	public interface IService
	{

		[OperationContract]
		[WebGet(UriTemplate = "Camera/{cameraId}/{time}?res={resolution}")]
		Stream Camera(string cameraID, string time, string resolution);
	}
}
