/*
 * Moves two fixed settings keys from one settings storage to another. Keys missing from the source
 * are skipped.
 */
using BB.Features.Storage.Migration;
using BB.SettingsStorage;

namespace BB.Features.Storage
{
    internal sealed class SettingsStorageMigrator : IStorageMigrator
    {
        private readonly ISettingsStorage _source;
        private readonly ISettingsStorage _target;

        public SettingsStorageMigrator(
            ISettingsStorage source,
            ISettingsStorage target)
        {
            _source = source;
            _target = target;
        }

        public void Migrate()
        {
            string[] keysToMigrate =
            {
                "device_guid",
                "apple-id-refresh-token",
            };

            foreach (string key in keysToMigrate)
            {
                if (_source.TryGetValue(key, out string value))
                {
                    // Written to the target before it is removed from the source, so the value is
                    // never held in neither storage.
                    _target.SetValue(key, value);
                    _source.Remove(key);
                }
            }
        }
    }
}
