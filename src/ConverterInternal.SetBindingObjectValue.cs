using System.Reflection;
using Newtonsoft.Json.Linq;

namespace ConfigCreate;

public static partial class ConverterInternal
{
    /// <summary>
    /// Writes a value read back from the saved JSON into the property. Newtonsoft hands an object
    /// value back as long, double, string, bool, JArray or JObject (dates stay text), so it is
    /// turned into the property's own type first (int, double?, DateTime, an enum, List&lt;T&gt;, a
    /// class ...); null gives the type's default.
    /// </summary>
    private static void SetBindingObjectValue(object obj, Type obj_type, Type pitype, PropertyInfo pi, string property_path, object? value)
    {
        if (value != null && !pitype.IsInstanceOfType(value))
        {
            value = (value as JToken ?? JToken.FromObject(value)).ToObject(pitype);
        }
        pi.SetValue(obj, value);
    }
}
