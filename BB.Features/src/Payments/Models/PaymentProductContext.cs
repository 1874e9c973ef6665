/*
 * Key-value bag of extra product data. Values are stored as objects and read back typed.
 */
using System.Collections.Generic;
using BB.Utils;

namespace BB.Features.Payments.Models
{
    public class PaymentProductContext
    {
        private readonly Dictionary<string, object> _storage = new Dictionary<string, object>();

        public static PaymentProductContext CreateFrom(IReadOnlyDictionary<string, object> storage)
        {
            var productContext = new PaymentProductContext();
            // CreateFrom copies the given entries into a fresh dictionary through Merge.
            productContext._storage.Merge(storage);

            return productContext;
        }

        public void SetValue(string key, object value)
        {
            _storage[key] = value;
        }

        public bool HasKey(string key)
        {
            return _storage.ContainsKey(key);
        }

        public T GetValueOrDefault<T>(string key)
        {
            // A missing key yields default(T), such as 0 for int, which cannot be told apart from
            // a stored 0.
            return TryGetValue(key, out T value) ? value : default(T);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            return _storage.TryGet(key, out value);
        }

        public IReadOnlyDictionary<string, object> Export()
        {
            // Returns the live dictionary, not a copy, so later SetValue calls show in it.
            return _storage;
        }
    }
}
