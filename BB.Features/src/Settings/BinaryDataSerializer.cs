/*
 * Serializes settings values with BinaryFormatter. Read casts the deserialized object to T, so a
 * stored object of another type throws InvalidCastException.
 */
using Core.Settings;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace BB.Features.Settings
{
    public class BinaryDataSerializer : IObjectSerializer
    {
        private readonly BinaryFormatter _binaryFormatter = new BinaryFormatter();

        public T Read<T>(Stream stream)
        {
            return (T) _binaryFormatter.Deserialize(stream);
        }

        public void Write<T>(Stream stream, T value)
        {
            _binaryFormatter.Serialize(stream, value);
        }
    }
}
