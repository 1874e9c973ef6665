/*
 * Property provider over the injected storage, adding nothing to its base.
 */
using Core.Settings;

namespace BB.Features.Settings
{
    public class UserSettingsProvider : PropertyProvider
    {
        public UserSettingsProvider(IKeyValueStorage storage) : base(storage)
        {
        }
    }
}
