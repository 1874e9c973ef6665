/*
 * Checks that a file-backed key-value store keeps its values for a new instance opened on the same
 * Settings folder. It also checks listing keys, removing a key, reading with a default, and
 * clearing.
 */
using System;
using System.IO;
using System.Linq;
using Core.Settings;
using Core.Storage;
using Xunit;

namespace Core.Tests
{
    public class StorageTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));

        // Plain text serializer for the test; the game's serializers live in parts built later.
        private class TextSerializer : IObjectSerializer
        {
            /// <summary>
            /// Reads the whole stream as text and converts it with Convert.ChangeType, so only
            /// types that converter builds from a string, such as int and string, round-trip.
            /// </summary>
            public T Read<T>(Stream stream)
            {
                using (var reader = new StreamReader(stream))
                    return (T) Convert.ChangeType(reader.ReadToEnd(), typeof(T));
            }

            public void Write<T>(Stream stream, T value)
            {
                using (var writer = new StreamWriter(stream))
                    writer.Write(value);
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        [Fact]
        public void FilePerKeyValueStorage_keeps_values_across_instances()
        {
            var settings = new XStorage().OpenDirectory(_root).Subdirectory("Settings");
            var storage = new FilePerKeyValueStorage(settings, new TextSerializer());
            // A key that contains a slash is stored and listed back unchanged.
            storage.Put("launch/count", 3);
            storage.Put("name", "bingo");

            var reopened = new FilePerKeyValueStorage(new XStorage().OpenDirectory(_root).Subdirectory("Settings"), new TextSerializer());
            Assert.Equal(3, reopened.Get("launch/count", 0));
            Assert.Equal(new[] { "launch/count", "name" }, reopened.GetAllKeys().OrderBy(k => k));

            reopened.Remove("launch/count");
            Assert.False(reopened.TryGet("launch/count", out int _));
            Assert.Equal(7, reopened.Get("launch/count", 7));
            reopened.Clear();
            // Clear on the reopened instance also empties what the first instance sees, because
            // both work on the same folder.
            Assert.Empty(storage.GetAllKeys());
        }
    }
}
