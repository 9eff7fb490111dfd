/*
 * Write-only converter for Tid. When the contestant's class has Rangering off, it writes
 * Plassering values as blank defaults.
 */
using Common.Excepts;
using Common.Timing.Communication;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Common.JsonConverters
{
  public class TidForJTDConverter : JsonConverter<Tid>
  {
    public override Tid Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
      throw new NotSupportedException();
    }

    public override void Write(Utf8JsonWriter writer, Tid value, JsonSerializerOptions options)
    {
      // Copies the options so the caller's set stays unchanged. This converter is dropped from the
      // copy, so serializing Tid below does not re-enter Write.
      options = new JsonSerializerOptions(options);
      options.Converters.Remove(this);

      if (!value.Deltaker.Klasse.Rangering)
      {
        options.Converters.Add(new PlasseringForJTDUtenRangeringConverter());
        JsonSerializer.Serialize(writer, value, options);
      } else
      {
        JsonSerializer.Serialize(writer, value, options);
      }
    }
  }
}
