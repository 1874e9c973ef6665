/*
 * Reads a JSON value of almost any token kind into an int, int?, long or long? target. ReadJson
 * first turns the token into a boxed intermediate value, then converts it with Convert.ToInt32 or
 * Convert.ToInt64. A JSON null becomes null for nullable targets and -1 otherwise. Strings that
 * fail to parse, and unsupported tokens, become 0.
 */
using System;
using Newtonsoft.Json;
using static System.Convert;

namespace BB.Features.Communication.Converters
{
    public class AnyToIntConverter : ReadOnlyJsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(int) 
                   || objectType == typeof(int?) 
                   || objectType == typeof(long) 
                   || objectType == typeof(long?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // These two flags together pick one of the four types that CanConvert accepts, for
            // example int? gives nullable true and isInt true.
            bool nullable = objectType == typeof(int?) || objectType == typeof(long?);
            bool isInt = objectType == typeof(int) || objectType == typeof(int?);

            object value;
            switch (reader.TokenType)
            {
                case JsonToken.Integer:
                    value = serializer.Deserialize(reader, objectType);
                    break;
                case JsonToken.Null:
                    reader.Skip();
                    // A non-nullable field therefore receives -1 rather than 0 when the server
                    // sends null.
                    value = nullable ? (object)null : -1;
                    break;
                case JsonToken.Boolean:
                    // The boxed bool becomes 1 or 0 in the final Convert call, so true gives 1.
                    value = serializer.Deserialize<bool>(reader);
                    break;
                case JsonToken.Float:
                    // Read as float, so long targets lose precision past about seven digits.
                    // Convert then rounds to nearest with ties to even, so 2.5 gives 2 and 3.7
                    // gives 4.
                    value = serializer.Deserialize<float>(reader);
                    break;
                case JsonToken.String:
                    string stringValue = serializer.Deserialize<string>(reader);
                    if (isInt)
                    {
                        // Any parse failure gives 0, for example "abc", an empty string, or
                        // "3000000000" for an int target.
                        if (!int.TryParse(stringValue, out int intValue))
                        {
                            intValue = 0;
                        }

                        value = intValue;
                    }
                    else
                    {
                        if (!long.TryParse(stringValue, out long longValue))
                        {
                            longValue = 0;
                        }

                        value = longValue;
                    }
                    break;
                default:
                    // Skip consumes the whole unsupported token, including a nested object or
                    // array, so the reader ends on its last token.
                    reader.Skip();
                    value = 0;
                    break;
            }

            if (value == null)
            {
                return null;
            }

            return isInt ? (object)ToInt32(value) : ToInt64(value);
        }
    }
}
