/*
 * Reads typed values from dictionaries produced by JsonReader. The Parse methods cast the root
 * value, and each getter returns the default when a key is absent or its value is null. Each
 * getter converts in its own way: by ToString, by parsing an enum name, or by a direct cast.
 */
using System;
using System.Collections.Generic;

namespace Billing {
    /// <summary>
    /// Reads typed fields of parsed JSON; a missing key gives the default.
    /// </summary>
    public static class ProductFieldReader {
        public static Dictionary<string, object> ParseObject(string json) {
            // A root that is not a JSON object makes the cast throw InvalidCastException;
            // ParseList behaves the same for a root that is not an array.
            return (Dictionary<string, object>)JsonReader.Parse(json);
        }

        public static List<object> ParseList(string json) {
            return (List<object>)JsonReader.Parse(json);
        }

        public static string GetString(Dictionary<string, object> data, string key, string defaultValue) {
            // Non-string values go through ToString, so a stored long 5 comes back as "5".
            return data.TryGetValue(key, out var value) && value != null ? value.ToString() : defaultValue;
        }

        public static T GetEnum<T>(Dictionary<string, object> data, string key) where T : struct {
            // Enum.Parse is case-sensitive here and throws ArgumentException on an unknown name; a
            // missing key gives default(T), the enum's zero value.
            return data.TryGetValue(key, out var value) && value != null ? (T)Enum.Parse(typeof(T), value.ToString()) : default(T);
        }

        public static T GetValue<T>(Dictionary<string, object> data, string key) {
            // This is an unboxing cast, so a JSON number parsed as long and read with
            // GetValue<int> throws InvalidCastException.
            return data.TryGetValue(key, out var value) && value != null ? (T)value : default(T);
        }

        public static bool GetBool(Dictionary<string, object> data, string key) {
            return GetValue<bool>(data, key);
        }

        public static Dictionary<string, object> GetDictionary(Dictionary<string, object> data, string key) {
            return GetValue<Dictionary<string, object>>(data, key);
        }
    }
}
