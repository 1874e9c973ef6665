/*
 * Stores each key as its own file in one directory, with the value written through the injected
 * serializer. Reads, writes and listings log and swallow failures, so callers get defaults, false
 * or an empty list instead of exceptions; Remove and Clear delete without reporting.
 */
using Core.Settings;
using Core.Storage;
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using XLog;

namespace BB.Features.Settings
{
    public class DirectFilePerKeyValueStorage : IKeyValueStorage
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(DirectFilePerKeyValueStorage));

        private readonly IDirectory _storage;
        private readonly IObjectSerializer _serializer;

        public DirectFilePerKeyValueStorage(IDirectory storage, IObjectSerializer serializer)
        {
            _storage = storage;
            _serializer = serializer;
            _storage.Create();
        }

        public IList<string> GetAllKeys()
        {
            try
            {
                // Keys are the file names, since each key is used directly as its file name.
                return _storage.GetFiles("*").Select(f => Path.GetFileName(f.Path)).ToList();
            }
            catch (Exception e)
            {
                Log.Warn("Failed to retrieve keys from file storage", e);
                return new string[0];
            }
        }

        public T Get<T>(string key, T defaultValue)
        {
            return TryGet<T>(key, out var value) ? value : defaultValue;
        }
        
        public bool IsSet<T>(string key)
        {
            // IsSet reads and deserializes the value, so a file that exists but cannot be read as
            // T counts as not set.
            return TryGet<T>(key, out _);
        }
        
        public bool TryGet<T>(string key, out T value)
        {
            // Any exception, including a failed deserialization, is caught below and leads to
            // false with value set to default.
            try
            {
                var path = key;

                if (_storage.File(path).Exists)
                {
                    // The opened stream is handed to the serializer and closed once the read
                    // completes.
                    using (var stream = _storage.File(path).Open(XFileMode.Read))
                    {
                        value = _serializer.Read<T>(stream);
                    }
                    return true;
                }

                Log.Trace($"Cannot retrieve value by key {key}, because file {path} doesn't exist");
            }
            catch (Exception e)
            {
                Log.Warn($"Cannot retrieve value by key {key}", e);
            }

            value = default(T);
            return false;
        }

        public void Put<T>(string key, T value)
        {
            var path = key;
            var file = _storage.File(path);

            try
            {
                using (var stream = file.Open(XFileMode.Write))
                {
                    _serializer.Write(stream, value);
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Error during write setting to \"{key}\"", e);
                // The file was already opened for writing, so on failure it is deleted rather than
                // left holding partial data.
                file.DeleteSafe();
            }
        }

        public void Clear()
        {
            Log.Debug("Clearing cache and storage...");
            foreach (var file in _storage.GetFiles("*"))
            {
                file.DeleteSafe();
            }
        }

        public void Remove(string key)
        {
            Log.Debug($"Removing key '{key}'");
            // The key is passed as the file search pattern, the same way "*" lists all files, so
            // wildcard characters in it can match several files.
            var foundFiles = _storage.GetFiles(key);

            if (foundFiles.Length == 0)
                return;

            // Several matches are logged as an error, but every matched file is still deleted.
            if (foundFiles.Length > 1)
                Log.Error("Found more than one matching key");

            foreach (var foundFile in foundFiles)
                foundFile.DeleteSafe();
        }
    }
}
