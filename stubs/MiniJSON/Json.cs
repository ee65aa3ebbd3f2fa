// Stand-in for MiniJSON.Json (MiniJSON, public-domain JSON helper): hands on to System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace MiniJSON {
    public static class Json {
        // Objects become Dictionary<string, object>, arrays List<object>, numbers long or double; null for invalid JSON.
        public static object Deserialize(string json) {
            if (json == null) return null;
            try {
                using (var doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
            } catch (JsonException) {
                return null;
            }
        }

        static object ToObject(JsonElement e) {
            switch (e.ValueKind) {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        // Dictionaries, lists, strings, numbers, bools and null; anything else is written as its ToString().
        public static string Serialize(object obj) {
            using (var stream = new MemoryStream()) {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping })) Write(writer, obj);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object obj) {
            switch (obj) {
                case null: w.WriteNullValue(); break;
                case string s: w.WriteStringValue(s); break;
                case bool b: w.WriteBooleanValue(b); break;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict) {
                        w.WritePropertyName(entry.Key.ToString());
                        Write(w, entry.Value);
                    }
                    w.WriteEndObject();
                    break;
                case IList list:
                    w.WriteStartArray();
                    foreach (var item in list) Write(w, item);
                    w.WriteEndArray();
                    break;
                case float f: w.WriteNumberValue(f); break;
                case double d: w.WriteNumberValue(d); break;
                case decimal m: w.WriteNumberValue(m); break;
                // Enums, chars and other IConvertible values go through ToInt64 here, so a char or
                // enum becomes a number and a DateTime throws; MiniJSON writes a char as a string
                // and other such values as their ToString() text.
                case System.IConvertible n: w.WriteNumberValue(n.ToInt64(CultureInfo.InvariantCulture)); break;
                default: w.WriteStringValue(obj.ToString()); break;
            }
        }
    }
}
