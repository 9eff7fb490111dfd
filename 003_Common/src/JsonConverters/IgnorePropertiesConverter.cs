/*
 * Removes listed properties from System.Text.Json object contracts. Modify has the shape of a
 * type-info modifier and leaves non-object types untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Common.JsonConverters
{
  public class IgnorePropertiesConverter
  {
    private readonly ICollection<string> ignoreProperties;

    public IgnorePropertiesConverter(ICollection<string> ignoreProperties)
    {
      this.ignoreProperties = ignoreProperties;
    }

    public void Modify(JsonTypeInfo ti)
    {
      if (ti.Kind != JsonTypeInfoKind.Object)
        return;

      // Matches JSON property names through the collection's own Contains. ToList copies the
      // matches first, so removal does not disturb the enumeration.
      foreach (var toRemove in ti.Properties.Where(p => ignoreProperties.Contains(p.Name)).ToList())
        ti.Properties.Remove(toRemove);
    }
  }
}
