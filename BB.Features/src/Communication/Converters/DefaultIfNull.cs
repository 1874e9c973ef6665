/*
 * Replaces a JSON null, or a value that fails to deserialize, with a new instance of the target
 * type created by Activator.CreateInstance. CanConvert returns false, so the converter only acts
 * where it is attached directly with a JsonConverter attribute. Attribute-applied converters
 * bypass CanConvert.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BB.Features.Communication.Converters
{
    public class DefaultIfNull : ReadOnlyJsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                reader.Skip();
                // The target needs a public parameterless constructor. Value types get their
                // default, for example 0 for int.
                return Activator.CreateInstance(objectType);
            }

            try
            {
                // The whole value is read into a JToken before conversion. If ToObject then fails,
                // the reader has already passed the value, so the fallback instance leaves it
                // correctly positioned.
                var token = JToken.ReadFrom(reader);
                return token.ToObject(objectType, serializer);
            }
            catch
            {
                return Activator.CreateInstance(objectType);
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return false;
        }
    }
}
