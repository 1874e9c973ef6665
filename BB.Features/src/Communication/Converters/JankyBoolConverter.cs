using System;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    /// <summary>
    /// Reads bool and bool? fields that the server may send as booleans, numbers or strings. Only
    /// true, the integer 1 and the exact string "1" yield true. Null, other numbers such as 2,
    /// other strings including "true", floats and every other token yield false, so a bool? field
    /// never ends up null.
    /// </summary>
    public class JankyBoolConverter : ReadOnlyJsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType == typeof(bool?);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.Null:
                    return false;
                case JsonToken.Boolean:
                    return serializer.Deserialize<bool>(reader);
                case JsonToken.Integer:
                    return serializer.Deserialize<int>(reader) == 1;
                case JsonToken.String:
                    // The comparison is exact: " 1" and "true" both give false.
                    return serializer.Deserialize<string>(reader) == "1";
                default:
                    return false;
            }
        }
    }
}
