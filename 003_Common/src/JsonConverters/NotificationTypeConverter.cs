/*
 * Reads NotificationType from a JSON number or a member name, and always writes it as a number.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Common.WellaDor;

namespace Common.JsonConverters
{
  public class NotificationTypeConverter : JsonConverter<NotificationType>
  {
    public override NotificationType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Numbers are cast without a range check, so values outside the defined members pass
      // through. Names are parsed ignoring case, and Enum.Parse throws for unknown names. Null or
      // empty text throws.
      if (reader.TokenType == JsonTokenType.Number)
      {
        return (NotificationType)reader.GetInt32();
      }
      else
      {
        var name = reader.GetString();
        if (reader.TokenType == JsonTokenType.String && !string.IsNullOrEmpty(name))
        {
          return (NotificationType)Enum.Parse(typeof(NotificationType), name, true);
        }
        else
        {
          throw new Exception("Could not parse NotificationType");
        }
      }
    }

    public override void Write(Utf8JsonWriter writer, NotificationType value, JsonSerializerOptions options)
    {
      writer.WriteRawValue(((int)value).ToString());
    }
  }
}
