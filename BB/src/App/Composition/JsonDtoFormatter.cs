/*
 * Wraps Newtonsoft.Json serialization behind IDtoFormatter, so any exception JsonConvert throws in
 * either direction reaches callers as a DtoFormatterException that keeps the original as its inner
 * exception.
 */
using System;
using IXTALOR;
using Newtonsoft.Json;

namespace BB.App.Composition
{
    public class JsonDtoFormatter : IDtoFormatter
    {
        public string Serialize(object value)
        {
            try
            {
                return JsonConvert.SerializeObject(value);
            }
            catch (Exception ex)
            {
                throw new DtoFormatterException("Failed to encode", ex);
            }
        }

        public T Deserialize<T>(string value)
        {

            try
            {
                return JsonConvert.DeserializeObject<T>(value);
            }
            catch (Exception ex)
            {
                // The whole input string goes into the exception text, so a long or malformed
                // payload appears in full.
                throw new DtoFormatterException($"Failed to deserialize string '{value}' to type {typeof(T)}", ex);
            }
        }

        public object Deserialize(Type type, string value)
        {
            try
            {
                return JsonConvert.DeserializeObject(value, type);
            }
            catch (Exception ex)
            {
                throw new DtoFormatterException($"Failed to deserialize string '{value}' to type {type}", ex);
            }
        }
    }
}
