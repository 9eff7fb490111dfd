/*
 * Converts CultureInfo to and from its name as a JSON string for System.Text.Json.
 */
using Common.WellaDor;
using System;
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Common.JsonConverters
{
  public class CultureInfoConverter : JsonConverter<CultureInfo>
  {
    /// <summary>
    /// A non-empty string such as "en-US" gives that culture; empty text and other tokens give
    /// null.
    /// </summary>
    public override CultureInfo Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      var name = reader.GetString();
      if (reader.TokenType == JsonTokenType.String && !string.IsNullOrEmpty(name))
      {
        return CultureInfo.GetCultureInfo(name);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Null is written as an empty string, which Read maps back to null.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, CultureInfo value, JsonSerializerOptions options)
    {
      string culture = string.Empty;
      if (value != null) culture = value.ToString();
      writer.WriteStringValue(culture);
    }
  }
}
