using System.IO;
using System.Net.Http;

namespace Common.DAO.Proxy {
	/// <summary>
	/// Keeps answers of earlier requests, so that Base can answer from it when a server fails or floods.
	/// </summary>
	public interface IWebProxy {
		void Add(HttpClient client, string path, HttpMethod method, Stream response);
		Stream Get(HttpClient client, string path, HttpMethod method);
	}
}
