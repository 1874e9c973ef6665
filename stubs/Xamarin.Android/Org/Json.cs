// Stand-in for Org.Json (org.json JSONObject/JSONArray) of Xamarin.Android, parsing with System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Org.Json
{
    public class JSONException : Java.Lang.Throwable
    {
        public JSONException(string message) : base(message)
        {
        }
    }

    public class JSONObject : Java.Lang.Object
    {
        private readonly JsonObject _node;

        public JSONObject() : this(new JsonObject())
        {
        }

        public JSONObject(string json) : this(Parse(json) as JsonObject ?? throw new JSONException("Value is not a JSONObject"))
        {
        }

        internal JSONObject(JsonObject node)
        {
            _node = node;
        }

        public bool Has(string name) => _node.ContainsKey(name);

        public bool IsNull(string name) => !_node.TryGetPropertyValue(name, out var value) || value == null;

        /// <summary>
        /// A JSON null gives null here, so Get throws "No value" for it; Android returns
        /// JSONObject.NULL for a key holding null.
        /// </summary>
        public object Opt(string name) => _node.TryGetPropertyValue(name, out var value) ? Wrap(value) : null;

        public object Get(string name) => Opt(name) ?? throw new JSONException($"No value for {name}");

        public string GetString(string name)
        {
            var value = Get(name);
            return value as string ?? value.ToString();
        }

        public string OptString(string name) => OptString(name, string.Empty);

        public string OptString(string name, string fallback)
        {
            var value = Opt(name);
            return value == null ? fallback : value as string ?? value.ToString();
        }

        public int GetInt(string name)
        {
            var node = _node[name] as JsonValue ?? throw new JSONException($"No value for {name}");
            if (node.TryGetValue(out int number)) return number;
            if (node.TryGetValue(out double real)) return (int)real;
            // A numeric string must be a whole number here; Android parses it as a double, so
            // "3.5" gives 3.
            if (node.TryGetValue(out string text) && int.TryParse(text, out number)) return number;
            throw new JSONException($"Value at {name} is not an int.");
        }

        public JSONObject GetJSONObject(string name) => Get(name) as JSONObject ?? throw new JSONException($"Value at {name} is not a JSONObject.");

        public JSONArray GetJSONArray(string name) => Get(name) as JSONArray ?? throw new JSONException($"Value at {name} is not a JSONArray.");

        public JSONObject OptJSONObject(string name) => Opt(name) as JSONObject;

        public JSONArray OptJSONArray(string name) => Opt(name) as JSONArray;

        /// <summary>
        /// A null value is stored as a JSON null, so Has stays true; Android's put removes the key
        /// instead.
        /// </summary>
        public JSONObject Put(string name, string value)
        {
            _node[name] = value;
            return this;
        }

        public override string ToString() => _node.ToJsonString();

        internal static JsonNode Parse(string json)
        {
            try
            {
                return JsonNode.Parse(json);
            }
            catch (JsonException e)
            {
                throw new JSONException(e.Message);
            }
        }

        internal static object Wrap(JsonNode node)
        {
            switch (node)
            {
                case null: return null;
                case JsonObject o: return new JSONObject(o);
                case JsonArray a: return new JSONArray(a);
                default:
                    var value = (JsonValue)node;
                    if (value.TryGetValue(out string text)) return text;
                    if (value.TryGetValue(out bool flag)) return flag;
                    if (value.TryGetValue(out long integer)) return integer;
                    if (value.TryGetValue(out double real)) return real;
                    return value.ToJsonString();
            }
        }
    }

    public class JSONArray : Java.Lang.Object
    {
        private readonly JsonArray _node;

        public JSONArray() : this(new JsonArray())
        {
        }

        public JSONArray(string json) : this(JSONObject.Parse(json) as JsonArray ?? throw new JSONException("Value is not a JSONArray"))
        {
        }

        internal JSONArray(JsonArray node)
        {
            _node = node;
        }

        public int Length() => _node.Count;

        public object Get(int index)
        {
            if (index < 0 || index >= _node.Count)
            {
                throw new JSONException($"Index {index} out of range [0..{_node.Count})");
            }

            return JSONObject.Wrap(_node[index]) ?? throw new JSONException($"Value at {index} is null.");
        }

        public JSONObject GetJSONObject(int index) => Get(index) as JSONObject ?? throw new JSONException($"Value at {index} is not a JSONObject.");

        public string GetString(int index)
        {
            var value = Get(index);
            return value as string ?? value.ToString();
        }

        public override string ToString() => _node.ToJsonString();
    }
}
