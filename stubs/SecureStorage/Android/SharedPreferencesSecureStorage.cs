// Replaces the SecureStorage library's Android store: with no device here, values live in a file under the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace SecureStorage.Android
{
    /// <summary>
    /// Keeps the values in one JSON file (readable by the owner only) under the local application
    /// data folder; every change is written through at once.
    /// </summary>
    public class SharedPreferencesSecureStorage : ISecureStorage
    {
        private readonly object _syncRoot = new object();
        private readonly string _path;

        public SharedPreferencesSecureStorage()
        {
            _path = Path.Combine(DataFolder(), "SecureStorage", "secure_storage.json");
        }

        public string Get(string key)
        {
            lock (_syncRoot) {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Set(string key, string value)
        {
            lock (_syncRoot) {
                var values = Load();
                values[key] = value;
                Save(values);
            }
        }

        public void Remove(string key)
        {
            lock (_syncRoot) {
                var values = Load();
                if (values.Remove(key)) {
                    Save(values);
                }
            }
        }

        public void Clear()
        {
            lock (_syncRoot) {
                Save(new Dictionary<string, string>());
            }
        }

        private static string DataFolder()
        {
            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(folder) ? AppContext.BaseDirectory : folder;
        }

        private Dictionary<string, string> Load()
        {
            if (!File.Exists(_path)) {
                return new Dictionary<string, string>();
            }

            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_path)) ?? new Dictionary<string, string>();
        }

        private void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            var temporaryPath = _path + ".tmp";
            File.WriteAllText(temporaryPath, JsonSerializer.Serialize(values));
            if (!OperatingSystem.IsWindows()) {
                File.SetUnixFileMode(temporaryPath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }

            File.Move(temporaryPath, _path, true);
        }
    }
}
