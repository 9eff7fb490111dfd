using Newtonsoft.Json;
using System;
using System.Configuration;
using System.Net.Http;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Converters;

namespace Common.DAO.V2
{
    public class Base
    {
        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(Base));

        #region JSON deserialize

        protected T deserializeStream<T>(Stream stream)
        {
            var result = default(T);
            try
            {
                var ser = new JsonSerializer();
                // For Better performance, Added using statements, See http://www.newtonsoft.com/json/help/html/Performance.htm
                using (var sr = new StreamReader(stream))
                using (var jsonTextReader = new JsonTextReader(sr))
                    result = ser.Deserialize<T>(jsonTextReader);
            }
            catch (Exception e)
            {
                log.Error(e);
            }
            return result;
        }
        #endregion

        #region Request

        protected async Task<Stream> asyncGetResponse(HttpClient client, string path, object data)
        {
            try
            {
                var response = await client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"));
                var streamResponse = await response.Content.ReadAsStreamAsync();
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"HttpClient {client}, path: {path} threw an exception, invalid return code {response.StatusCode}");
                else
                    return streamResponse;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        protected async Task<Stream> asyncGetResponse(HttpClient client, string path)
        {
            try
            {
                var response = await client.GetAsync(path);
                var streamResponse = await response.Content.ReadAsStreamAsync();
                if (!response.IsSuccessStatusCode)
                    throw new Exception($"HttpClient {client}, path: {path} threw an exception, invalid return code {response.StatusCode}");
                else
                    return streamResponse;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        /// <summary>
        /// Returns a value of the specified type in the configurationfile (appsettings/add/key),
        /// else returns the given default value.
        /// Example of usage: Setting setting = Base.GetAppSetting<Setting>("key", defaultSetting);
        /// </summary>
        /// <typeparam name="T">Type parameter</typeparam>
        /// <param name="key">The appseting - key to check for</param>
        /// <param name="defaultValue">The default value to return in case the type couldnt be found</param>
        /// <returns>A value with a specified type or default value - if its not found</returns>
        public static T GetAppSetting<T>(string key, T defaultValue)
        {
            if (!String.IsNullOrEmpty(key))
            {
                var value = ConfigurationManager.AppSettings[key];
                try
                {
                    if (value != null)
                    {
                        var type = typeof(T);
                        if (type.IsEnum)
                            return (T)Enum.Parse(type, value.ToString(), true);
                        return (T)Convert.ChangeType(value, type);
                    }
                    return defaultValue;
                }
                catch { }
            }
            return defaultValue;
        }
    }
}
