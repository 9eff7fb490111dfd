/*
 * Thin generic wrappers over Newtonsoft.Json's JsonConvert with default settings, turning objects
 * into JSON text and back.
 */
using Common.Serie;
using Common.Timing.Communication;
using Common.Timing.Data;
using Newtonsoft.Json;

namespace Common.General
{
  public static class JSON
  {
    public static string Serialize<T>(T data)
    {
      return JsonConvert.SerializeObject(data);
    }

    public static T Deserialize<T>(string data)
    {
      return JsonConvert.DeserializeObject<T>(data);
    }
  }
}
