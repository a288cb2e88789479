/*
 * Converts JSON text into plain .NET values and serializes values back to JSON. Parse walks a
 * JsonDocument recursively, so the result no longer depends on the document once it is disposed.
 * Objects become dictionaries, arrays become lists, and each scalar becomes the matching
 * primitive.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Billing {
    /// <summary>
    /// JSON text to and from Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long,
    /// double, bool and null.
    /// </summary>
    public static class JsonReader {
        public static object Parse(string json) {
            // The using disposes the document after Read has copied everything into independent
            // objects.
            using (var document = JsonDocument.Parse(json)) {
                return Read(document.RootElement);
            }
        }

        public static string ToJson(object value) {
            // Serializes with JsonSerializer's default options.
            return JsonSerializer.Serialize(value);
        }

        private static object Read(JsonElement element) {
            switch (element.ValueKind) {
                case JsonValueKind.Object:
                    // A repeated property name in one object makes ToDictionary throw
                    // ArgumentException.
                    return element.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(Read).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    // Integral numbers that fit a long become long, so 250 gives 250L, while
                    // others such as 2.5 become double.
                    return element.TryGetInt64(out var whole) ? (object)whole : element.GetDouble();
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return element.GetBoolean();
                default:
                    // JSON null, and any other kind, gives null.
                    return null;
            }
        }
    }
}
