/*
 * Lets a field typed as an object, such as a dictionary, tolerate a server that sends an empty
 * array "[]" instead. Objects deserialize normally. Null is either deserialized normally or
 * replaced by a new instance, depending on _defaultIfNull. When the target is itself an array
 * type, arrays deserialize normally. Otherwise any other token is read as object[], discarded, and
 * replaced by a fresh instance.
 */
using System;
using Newtonsoft.Json;

namespace BB.Features.Communication.Converters
{
    public class DefaultInstanceInsteadOfEmptyArrayConverter : ReadOnlyJsonConverter
    {
        /// <summary>
        /// The constructor argument used to create a zero-length array of the target array type.
        /// </summary>
        private static readonly object[] ArrayArguments = new object[] { 0 };
        
        /// <summary>
        /// True under the parameterless constructor, so a JSON null yields an empty instance rather
        /// than null.
        /// </summary>
        private readonly bool _defaultIfNull;

        public DefaultInstanceInsteadOfEmptyArrayConverter() 
            : this(true)
        {
        }

        public DefaultInstanceInsteadOfEmptyArrayConverter(bool defaultIfNull) 
            : base()
        {
            _defaultIfNull = defaultIfNull;
        }
        
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            switch (reader.TokenType)
            {
                case JsonToken.StartObject:
                    return serializer.Deserialize(reader, objectType);
                // With _defaultIfNull false, null goes to the serializer and usually comes back as
                // null.
                case JsonToken.Null when !_defaultIfNull:
                    return serializer.Deserialize(reader, objectType);
            }

            if (objectType.IsArray)
            {
                object value = serializer.Deserialize(reader, objectType);
                // For array targets, a null result is replaced by a zero-length array.
                return value ?? Activator.CreateInstance(objectType, ArrayArguments);
            }
            
            // Deserializing as object[] consumes the incoming array token so the reader advances
            // past it before the default instance is returned.
            serializer.Deserialize<object[]>(reader);
            return Activator.CreateInstance(objectType);
        }
        
        public override bool CanConvert(Type objectType)
        {
            return true;
        }
    }
}
