using Core.Settings;
using Core.Utils;

namespace BB.Features.Settings
{
    /// <summary>
    /// Hands out one shared property per key, loaded from storage and written back on every change.
    /// </summary>
    public abstract class PropertyProvider
    {
        private readonly IKeyValueStorage _storage;
        
        private readonly ConcurrentDictionary<string, object> _keyToProperty
            = new ConcurrentDictionary<string, object>();

        protected PropertyProvider(IKeyValueStorage storage)
        {
            _storage = storage;
        }

        public SettingProperty<T> GetOrCreateProperty<T>(string key)
        {
            // Checked first so a value already in storage wins over creating an empty one.
            return GetExistingProperty<T>(key) ?? CreateEmptyProperty<T>(key);
        }

        public SettingProperty<T> GetOrCreateProperty<T>(string key, T defaultValue)
        {
            // The default is written only when the key is neither cached nor stored.
            return GetExistingProperty<T>(key) ?? CreateStoredProperty(key, defaultValue);
        }

        /// <summary>
        /// Returns the property for the given key, restoring it from stored data if needed, or 'null'.
        /// In contrast to <see cref="GetOrCreateProperty{T}(string)"/> this method does not create a new, empty property.
        /// </summary>
        /// <param name="key">The key of the setting.</param>
        /// <typeparam name="T">The type of the setting value.</typeparam>
        /// <returns>The property for the given key or, if neither created nor stored, 'null'.</returns>
        public SettingProperty<T> GetExistingProperty<T>(string key)
        {
            if (_keyToProperty.TryGetValue(key, out var value))
            {
                // The cast throws if the same key was first requested with a different type.
                return (SettingProperty<T>) value;
            }

            if (_storage.TryGet<T>(key, out var storedValue))
            {
                var property = new SettingProperty<T>(storedValue);
                // Writes back on change so the stored file follows the property.
                property.ValueChanged += val => _storage.Put(key, val);
                _keyToProperty[key] = property;
                return property;
            }

            // no property is existing for that key
            return null;
        }

        private SettingProperty<T> CreateEmptyProperty<T>(string key)
        {
            var property = CreateAndSubscribe<T>(key);

            _keyToProperty[key] = property;
            return property;
        }

        private SettingProperty<T> CreateStoredProperty<T>(string key, T value)
        {
            var property = CreateAndSubscribe<T>(key);

            // set the value right after subscription so that it gets stored
            property.Value = value;
            return property;
        }

        private SettingProperty<T> CreateAndSubscribe<T>(string key)
        {
            var property = new SettingProperty<T>();

            property.ValueChanged += val => _storage.Put(key, val);
            _keyToProperty[key] = property;
            return property;
        }
    }
}
