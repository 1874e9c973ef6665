/*
 * Deserializes the value as the target type with the caller's serializer and turns any exception
 * into null. CanConvert returns false, so Json.NET never picks it by type match. It applies only
 * where it is attached to a member or type directly.
 */
using System;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Slots.Common.Networking.Converters.Dto
{
    public class NullInsteadOfEmptyConverter : ReadOnlyJsonConverter
    {        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            try
            {
                return serializer.Deserialize(reader, objectType);
            }
            catch
            {
                return null;
            }
        }

        public override bool CanConvert(Type objectType)
        {
            return false;
        }
    }
}
