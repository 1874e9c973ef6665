/*
 * Holds values in memory by key for the life of the instance. Add overwrites any existing key.
 */
using System.Collections.Generic;
using Ioc;
using BB.Storage;

namespace BB.Features.Storage
{
    [RegisterAsAuthenticated, IgnoreRegistration]
    internal class UserStorage : IUserStorage
    {
        private readonly Dictionary<string, object> _storage;

        public UserStorage()
        {
            _storage = new Dictionary<string, object>();
        }

        #region IUserStorage Implementation

        public void Add<T>(string key, T value)
        {
            _storage[key] = value;
        }

        public bool TryGet<T>(string key, out T value)
        {
            if (_storage.TryGetValue(key, out var obj))
            {
                // The cast throws InvalidCastException when the stored type does not match T. For
                // example, an int stored under a key and read back as long fails because of
                // unboxing.
                value = (T) obj;
                return true;
            }

            value = default;
            return false;
        }

        public void Remove(string key)
        {
            _storage.Remove(key);
        }

        #endregion
    }
}
