using System.Collections.Generic;
using Core.Settings;

namespace BB.Features.Storage
{
    /// <summary>
    /// Implementation of IKeyValueStorage based on encrypted IStringStorage.
    /// Can be used to normally interact with storage in an encrypted way.
    /// </summary>
    internal sealed class EncryptedKeyValueStorage : IKeyValueStorage
    {
        private readonly IEncryptedStringStorage _stringStorage;

        public EncryptedKeyValueStorage(IEncryptedStringStorage stringStorage)
        {
            _stringStorage = stringStorage;
        }

        /// <summary>
        /// A missing key returns the defaultValue argument passed in.
        /// </summary>
        public T Get<T>(string key, T defaultValue)
        {
            string serializedValue = _stringStorage.Get(key);
            return serializedValue is null
                ? defaultValue // No such key.
                : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializedValue);
        }

        /// <summary>
        /// A present key is deserialized from JSON; malformed JSON throws here rather than
        /// returning false.
        /// </summary>
        public bool TryGet<T>(string key, out T value)
        {
            string serializedValue = _stringStorage.Get(key);
            bool isSet = serializedValue != null;
            value = isSet
                ? Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializedValue)
                : default(T);

            return isSet;
        }

        /// <summary>
        /// Every value is stored as JSON, so a string is saved with quotes and must be read back
        /// through this class.
        /// </summary>
        public void Put<T>(string key, T value)
        {
            string serializedValue = Newtonsoft.Json.JsonConvert.SerializeObject(value);
            _stringStorage.Set(key, serializedValue);
        }

        public void Clear()
        {
            _stringStorage.Clear();
        }

        /// <summary>
        /// Checks presence only; T plays no part.
        /// </summary>
        public bool IsSet<T>(string key)
        {
            return _stringStorage.Get(key) != null;
        }

        public void Remove(string key)
        {
            _stringStorage.Remove(key);
        }

        /// <summary>
        /// Throws for every call, so callers must not enumerate keys through this storage.
        /// </summary>
        public IList<string> GetAllKeys()
        {
            // Not implemented because it is not used.
            // To support this case we need to implement key alias which is a fragile thing.
            throw new System.NotSupportedException();
        }
    }
}
