using Ioc;
using Core.Settings;
using SecureStorage;

namespace BB.Features.Storage
{
    /// <summary>
    /// Implementation of SecureStorage which uses encrypted IKeyValueStorage underneath.
    /// </summary>
    [IgnoreRegistration] // Some gutter in core's IoC checks for IgnoreRegistration which is not allowed in features.
    public sealed class DefaultSecureStorage : ISecureStorage
    {
        private readonly IKeyValueStorage _storage;

        public DefaultSecureStorage(IKeyValueStorage storage)
        {
            _storage = storage;
        }

        /// <summary>
        /// Returns null both for a missing key and for a stored null; only a present value is
        /// decrypted.
        /// </summary>
        public string Get(string key)
        {
            if (!_storage.TryGet<string>(key, out string value) || value is null)
            {
                // No such key - fail gracefully.
                return null;
            }

            return CryptoService.Decrypt(value); // May throw exception.
        }

        public void Set(string key, string value)
        {
            // Null is stored as is rather than encrypted, so Get returns null for it and Decrypt
            // is never given null.
            string encryptedValue = value is null ? null : CryptoService.Encrypt(value);
            _storage.Put(key, encryptedValue);
        }

        public void Remove(string key)
        {
            _storage.Remove(key);
        }

        public void Clear()
        {
            _storage.Clear();
        }
    }
}
