/*
 * JSON converter that reads enum values of type T from strings. A null or empty string maps to the
 * enum value 0.
 */
using System.Reflection;
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Bingo.Common.Converters
{
    internal class StringToEnumConverter<T> : ReadOnlyJsonConverter
    {
        public override bool CanConvert(System.Type objectType)
        {
            // Also accepts types that T is assignable from, as checked through the type info.
            return typeof(T).GetTypeInfo().IsAssignableFrom(objectType.GetTypeInfo());
        }

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            var str = serializer.Deserialize<string>(reader);

            // A missing or empty value becomes the zero value of T, whether or not T defines a
            // member for 0.
            if (string.IsNullOrEmpty(str))
                return (T) System.Enum.ToObject(typeof(T), 0);

            // Enum.Parse is case-sensitive here and throws ArgumentException for a name T does not
            // define.
            return System.Enum.Parse(typeof(T), str);
        }
    }
}
