/*
 * Base for read-only converters: CanWrite is sealed to false so Json.NET skips WriteJson, which
 * throws if it is called anyway.
 */
using System;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    public abstract class ReadOnlyJsonConverter : JsonConverter
    {
        public sealed override bool CanWrite => false;

        public sealed override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotImplementedException();
        }
    }
}
