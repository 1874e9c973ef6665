/*
 * Reads a T[] from either a comma-separated string or a JSON array. A JSON null becomes an empty
 * array, and any other token throws JsonException. Each string piece is parsed as standalone JSON
 * by JsonConvert, not by the calling serializer, so that serializer's converters and settings do
 * not apply to the elements.
 */
using System;
using Core.Utils;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    public class CommaSeparatedStringConverter<T> : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.String:
                    return ParseArray(reader, serializer);
                case JsonToken.StartArray:
                    // A real JSON array is handed back to the serializer for the target type.
                    return serializer.Deserialize(reader, objectType);
                case JsonToken.Null:
                    return Array<T>.Empty;
                default:
                    throw new JsonException($"Not supported token[{reader.TokenType}]");
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(string);
        }

        private static T[] ParseArray(JsonReader reader, JsonSerializer serializer)
        {
            // RemoveEmptyEntries drops empty pieces, so "1,,2," with T = int gives [1, 2]. Pieces
            // are not trimmed.
            var items = serializer.Deserialize<string>(reader).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            var _array = new T[items.Length];

            for (int i = 0; i < _array.Length; i++)
            {
                _array[i] = JsonConvert.DeserializeObject<T>(items[i]);
            }

            return _array;
        }
    }
}
