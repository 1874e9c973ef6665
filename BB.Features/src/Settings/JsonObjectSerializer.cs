/*
 * Reads and writes values as JSON with default serializer settings. Disposing the reader or writer
 * closes the passed stream, and disposing the writer flushes the buffered text into it.
 */
using Core.Settings;
using Newtonsoft.Json;
using System.IO;

namespace BB.Features.Settings
{
    public class JsonObjectSerializer : IObjectSerializer
    {
        public T Read<T>(Stream stream)
        {
            using (var streamReader = new StreamReader(stream))
            using (var jsonReader = new JsonTextReader(streamReader))
            {
                return JsonSerializer.CreateDefault().Deserialize<T>(jsonReader);
            }
        }

        public void Write<T>(Stream stream, T value)
        {
            using (var streamWriter = new StreamWriter(stream))
            {
                JsonSerializer.CreateDefault().Serialize(streamWriter, value);
            }
        }
    }
}
