/*
 * Exposes a key-value store through the settings storage interface by forwarding puts, lookups and
 * removals unchanged. A failed lookup also writes a debug log line naming the key, and the out
 * value then holds whatever the store left in it.
 */
using Core.Settings;
using XLog;

namespace BB.SettingsStorage
{
    public class KeyValueStorageAdapter : ISettingsStorage
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(KeyValueStorageAdapter));

        private readonly IKeyValueStorage _keyValueStorage;

        public KeyValueStorageAdapter(IKeyValueStorage keyValueStorage)
        {
            _keyValueStorage = keyValueStorage;
        }

        public void SetValue(string key, string value) => _keyValueStorage.Put(key, value);

        public bool TryGetValue(string key, out string value)
        {
            if (!_keyValueStorage.TryGet(key, out value))
            {
                Log.DebugFormat("Value for key={0} not found", key);
                return false;
            }

            return true;
        }

        public void Remove(string key) => _keyValueStorage.Remove(key);
    }
}
