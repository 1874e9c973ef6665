/*
 * IDtoFormatter built on Newtonsoft.Json. Any serializer or conversion exception is rethrown as
 * DtoFormatterException, with the original kept as the inner exception, so callers handle a single
 * exception type. The deserialize messages include the whole input string. Cast accepts an object
 * that already has the target type, or a JObject, which it converts; every other input throws.
 */
using System;
using Telrania.Serialization;

namespace BB.Features.Communication.TelraniaHttp
{
    public class TelraniaHttpJsonDtoFormatter : IDtoFormatter
    {
        public string Serialize(object value)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.SerializeObject(value);
            }
            catch (Exception e)
            {
                // The inner exception keeps the serializer's own details.
                throw new DtoFormatterException("Failed to encode", e);
            }
        }

        public T Deserialize<T>(string value)
        {
            try
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value);
            }
            catch (Exception e)
            {
                // The message embeds the raw payload and the target type name.
                throw new DtoFormatterException(string.Format("Failed to deserialize string '{0}' to type {1}", value, typeof(T)), e);
            }
        }

        public object Deserialize(Type type, string value)
        {
            try
            {
                // This non-generic overload serves callers that know the target type only at
                // runtime.
                return Newtonsoft.Json.JsonConvert.DeserializeObject(value, type);
            }
            catch (Exception e)
            {
                throw new DtoFormatterException(string.Format("Failed to deserialize string '{0}' to type {1}", value, type), e);
            }
        }

        public T Cast<T>(object objectToCast) where T : new()
        {
            // A null input fails this check and drops through to the final throw.
            if (objectToCast is T typeObject)
            {
                return typeObject;
            }

            // Untyped JSON fields usually arrive as a JObject, and ToObject maps one onto T.
            if (objectToCast is Newtonsoft.Json.Linq.JObject jObject)
            {
                try
                {
                    return jObject.ToObject<T>();
                }
                catch (Exception e)
                {
                    throw new DtoFormatterException(
                        string.Format("Failed to cast object : {0} to type {1}", jObject, typeof(T)), e);
                }
            }

            // Null is reported as 'null' in the message, since null has no type to name.
            var sourceTypeString = objectToCast == null ? "'null'" : objectToCast.GetType().ToString();
            throw new DtoFormatterException(string.Format("Unable to cast from {0} to type {1}", sourceTypeString,
                typeof(T)));
        }
    }
}
