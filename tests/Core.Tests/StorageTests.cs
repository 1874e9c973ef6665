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
            storage.Put("launch/count", 3);
            storage.Put("name", "bingo");

            var reopened = new FilePerKeyValueStorage(new XStorage().OpenDirectory(_root).Subdirectory("Settings"), new TextSerializer());
            Assert.Equal(3, reopened.Get("launch/count", 0));
            Assert.Equal(new[] { "launch/count", "name" }, reopened.GetAllKeys().OrderBy(k => k));

            reopened.Remove("launch/count");
            Assert.False(reopened.TryGet("launch/count", out int _));
            Assert.Equal(7, reopened.Get("launch/count", 7));
            reopened.Clear();
            Assert.Empty(storage.GetAllKeys());
        }

        [Fact]
        public void Unreadable_values_count_as_missing()
        {
            var directory = new XStorage().OpenDirectory(_root);
            var storage = new FilePerKeyValueStorage(directory, new TextSerializer());
            storage.Put("number", "not a number");

            Assert.False(storage.TryGet("number", out int _));
            Assert.Equal(-1, storage.Get("number", -1));
        }

        [Fact]
        public void Directories_and_files_map_to_the_file_system()
        {
            var directory = new XStorage().OpenDirectory(_root).Subdirectory("a");
            Assert.False(directory.Exists);
            Assert.Empty(directory.GetFiles("*"));

            var file = directory.File("f.txt");
            using (var stream = file.Open(XFileMode.Create))
                stream.Write(new byte[] { 1, 2, 3 }, 0, 3);

            Assert.True(directory.Exists);
            Assert.Equal(3, file.Size);
            Assert.Equal(file.Path, directory.GetFiles("*.txt").Single().Path);
            Assert.Throws<FileNotFoundException>(() => directory.File("missing").Open());
            file.Delete();
            file.DeleteSafe();
            Assert.False(file.Exists);
        }
    }
}
