/*
 * Reads and writes IP addresses as their strings, a single address or a list of them:
 * IPAddress 10.0.0.1 is written "10.0.0.1", a list as ["10.0.0.1","::1"].
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Common.NewtonsoftCustomExtension
{
    public class IPAddressConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Any IPAddress type matches, but among lists only List<IPAddress> itself does, so an
            // IPAddress[] member does not use this converter.
            return typeof(IPAddress).IsAssignableFrom(objectType) || objectType == typeof(List<IPAddress>);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            if (token.Type == JTokenType.Null)
            {
                return null;
            }
            // An array always becomes a List<IPAddress>, whatever objectType asked for; each
            // element is cast to string and parsed, so a malformed entry throws a FormatException.
            if (token.Type == JTokenType.Array)
            {
                return token.Select(t => IPAddress.Parse((string)t)).ToList();
            }
            return IPAddress.Parse((string)token);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Any sequence of addresses, not only a List, is written as a string array, so
            // ReadJson reads it back as a List.
            if (value is IEnumerable<IPAddress> list)
            {
                JToken.FromObject(list.Select(a => a.ToString())).WriteTo(writer);
            }
            else
            {
                writer.WriteValue(value.ToString());
            }
        }
    }
}
