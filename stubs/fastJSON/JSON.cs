// Plain stand-in for the fastJSON library's missing JSON class: writes and parses JSON through System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

namespace fastJSON
{
    public static class JSON
    {
        // Dictionaries, lists, strings, numbers, booleans and null, as their JSON forms.
        public static string ToJSON(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        // Objects come back as Dictionary<string, object>, arrays as List<object>, whole numbers as long,
        // other numbers as double.
        public static object Parse(string json)
        {
            using (var doc = JsonDocument.Parse(json))
            {
                return ToObject(doc.RootElement);
            }
        }

        private static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in e.EnumerateObject()) dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach (var item in e.EnumerateArray()) list.Add(ToObject(item));
                    return list;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object) l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
