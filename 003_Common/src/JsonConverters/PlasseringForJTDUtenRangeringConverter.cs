/*
 * Write-only converter that replaces any Plassering with a newly constructed one, serialized with
 * default options, so the actual value never reaches the output.
 */
using Common.Excepts;
using Common.Timing.Communication;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Common.JsonConverters
{
  internal class PlasseringForJTDUtenRangeringConverter : JsonConverter<Plassering>
  {
    public override Plassering Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      throw new NotSupportedException();
    }

    public override void Write(Utf8JsonWriter writer, Plassering value, JsonSerializerOptions options)
    {
      JsonSerializer.Serialize(writer, new Plassering());

    }
  }
}
