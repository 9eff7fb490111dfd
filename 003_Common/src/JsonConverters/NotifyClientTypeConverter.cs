/*
 * Lets NotifyClientType arrive as an integer or a member name, and always writes it as its integer
 * value.
 */
using System;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Common.WellaDor;


namespace Common.JsonConverters
{
  public class NotifyClientTypeConverter : JsonConverter<NotifyClientType>
  {
    public override NotifyClientType Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      // Integer tokens are cast as they are, even outside the defined members. String tokens are
      // parsed by member name ignoring case, and Enum.Parse throws for unknown names. Null or
      // empty strings throw.
      if (reader.TokenType == JsonTokenType.Number)
      {
        return (NotifyClientType)reader.GetInt32();
      }
      else
      {
        var name = reader.GetString();
        if (reader.TokenType == JsonTokenType.String && !string.IsNullOrEmpty(name))
        {
          return (NotifyClientType)Enum.Parse(typeof(NotifyClientType), name, true);
        }
        else
        {
          throw new Exception("Could not parse NotifyClientTypes");
        }
      }
    }

    public override void Write(Utf8JsonWriter writer, NotifyClientType value, JsonSerializerOptions options)
    {
      // Raw write of the integer, so a member with value 2 becomes 2.
      writer.WriteRawValue(((int)value).ToString());
    }
  }
}
