/*
 * Reads an enum T from a JSON string name, matched case-insensitively, or from an integer. A JSON
 * null returns default(T), the enum's zero value. If the first attempt throws, the current token
 * is read again as a string and parsed with int.Parse. A failure there propagates to the caller.
 */
using System;
using System.Reflection;
using Newtonsoft.Json;
using JsonConverter = Newtonsoft.Json.JsonConverter;

namespace BB.Features.Communication.Converters
{
    public class IntToEnumConverter<T> : ReadOnlyJsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(T).GetTypeInfo().IsAssignableFrom(objectType.GetTypeInfo());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return default(T);
            }

            try
            {
                return reader.TokenType == JsonToken.String
                    ? (T) Enum.Parse(typeof(T), serializer.Deserialize<string>(reader), ignoreCase: true)
                    : (T) (object) serializer.Deserialize(reader, typeof(int));
            }
            catch (Exception)
            {
                return (T) (object) int.Parse(serializer.Deserialize<string>(reader));
            }
        }
    }
}
