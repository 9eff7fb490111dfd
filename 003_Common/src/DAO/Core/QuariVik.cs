using Common.EQDataClasses;
using Common.EQEnums;
using System.IO;
using System.Net.Http;
using System.Web.Script.Serialization;
using System.Net.Http.Headers;

namespace Common.DAO.Core
{
    /// <summary>
    /// Base DAO for QuariVik Server
    /// </summary>
    /// <remarks>Requires Common.Core or higher due to QuariVikData</remarks>
    public class QuariVik : Common.DAO.QuariVik
    {
        /// <summary>
        /// Constructor for QuariVik
        /// </summary>
        /// <param name="url">root url for QuariVik Server</param>
        public QuariVik(string url)
            : base(url)
        {
        }

        /// <summary>
        /// QuariVik has no Proxy so this overload overrides it
        /// </summary>
        /// <param name="client">HttpClient</param>
        /// <param name="path">path (not really used in this case)</param>
        /// <param name="method">method (normally GET or POST)</param>
        /// <param name="data">data (normally serialized object for POST or null for GET)</param>
        /// <param name="ignoreproxy">ignore proxy flag, passed on</param>
        /// <param name="compress">compression flag, passed on</param>
        /// <param name="throwonnonsuccess">not used in QuariVik</param>
        /// <returns></returns>
        protected override Stream request(HttpClient client, string path, HttpMethod method = null, HttpContent data = null, bool ignoreproxy = false, bool compress = false, bool throwonnonsuccess = false)
        {
            return requestException(client, path, method, (StringContent) data, ignoreproxy, compress, null);
        }
    }
}
