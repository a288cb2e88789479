using System;
using System.Collections.Generic;

namespace Billing {
    /// <summary>
    /// Reads typed fields of parsed JSON; a missing key gives the default.
    /// </summary>
    public static class ProductFieldReader {
        public static Dictionary<string, object> a(string json) {
            return (Dictionary<string, object>)JsonReader.A(json);
        }

        public static List<object> A(string json) {
            return (List<object>)JsonReader.A(json);
        }

        public static string A(Dictionary<string, object> data, string key, string defaultValue) {
            return data.TryGetValue(key, out var value) && value != null ? value.ToString() : defaultValue;
        }

        public static T a<T>(Dictionary<string, object> data, string key) where T : struct {
            return data.TryGetValue(key, out var value) && value != null ? (T)Enum.Parse(typeof(T), value.ToString()) : default(T);
        }

        public static T c<T>(Dictionary<string, object> data, string key) {
            return data.TryGetValue(key, out var value) && value != null ? (T)value : default(T);
        }

        public static bool C(Dictionary<string, object> data, string key) {
            return c<bool>(data, key);
        }

        public static Dictionary<string, object> A(Dictionary<string, object> data, string key) {
            return c<Dictionary<string, object>>(data, key);
        }
    }
}
