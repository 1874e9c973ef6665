/*
 * Converter that reads any JSON array as null, skipping its tokens, and deserializes every other
 * value normally; CanConvert is true for all types.
 */
using System;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    public class NullInsteadOfUnxpectedArrayConverter : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartArray)
            {
                reader.Skip();
                return null;
            }

            return serializer.Deserialize(reader, objectType);
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
