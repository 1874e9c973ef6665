/*
 * Keeps setting strings in the encrypted string storage under prefixed keys. For example, the key
 * "volume" is stored as "Settings_volume".
 */
using Ioc;
using BB.SettingsStorage;

namespace BB.Features.Storage
{
    internal sealed class SettingsStorage : ISettingsStorage
    {
        private const string KeyPrefix = "Settings_";
        
        private readonly IEncryptedStringStorage _stringStorage;

        public SettingsStorage(IEncryptedStringStorage stringStorage)
        {
            _stringStorage = stringStorage;
        }

        public void SetValue(string key, string value)
        {
            _stringStorage.Set(KeyPrefix + key, value);
        }

        public bool TryGetValue(string key, out string value)
        {
            value = _stringStorage.Get(KeyPrefix + key);
            // Null stands for both a missing key and a read that failed inside the encrypted
            // storage.
            return value != null;
        }

        public void Remove(string key)
        {
            _stringStorage.Remove(KeyPrefix + key);
        }
    }
}
