/*
 * Reads a value that arrives as a JSON-encoded string and parses the string's content as JSON of
 * the target type. Any failure, such as a non-string token or malformed content, yields an empty
 * instance instead: a zero-length array for array types, or a parameterless-constructed object
 * otherwise.
 */
using System;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    public class JsonStringToObjectConverter : ReadOnlyJsonConverter
    {
        private static readonly object[] ArrayArguments = new object[] { 0 };
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                // The inner parse uses JsonConvert defaults rather than this serializer's
                // settings. A JSON null reaches it as a null string, throws, and so falls back to
                // an empty instance.
                return JsonConvert.DeserializeObject(serializer.Deserialize<string>(reader), objectType);
            }
            catch
            {
                return objectType.IsArray
                    ? Activator.CreateInstance(objectType, ArrayArguments)
                    : Activator.CreateInstance(objectType);
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
