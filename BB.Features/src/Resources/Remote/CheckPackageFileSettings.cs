/*
 * Exposes two persisted application settings: a flag that forces package size checks and a string
 * array of packages that need CRC checks. Each property reads and writes through a SettingProperty
 * from the settings provider, with defaults of false and an empty array.
 */
using BB.Features.Settings;

namespace BB.Features.Resources.Remote
{
    internal sealed class CheckPackageFileSettings : ICheckPackageFileSettings
    {
        private readonly SettingProperty<bool> _forceCheckPackageSizeSetting;
        private readonly SettingProperty<string[]> _forceCheckCrcPackagesSetting;

        public CheckPackageFileSettings(ApplicationSetttingsProvider applicationSettingsProvider)
        {
            // nameof makes each stored setting key equal to its property name, so renaming a
            // property changes the key it reads and writes.
            _forceCheckPackageSizeSetting = applicationSettingsProvider.GetOrCreateProperty<bool>(nameof(ForceCheckPackageSize), false);
            _forceCheckCrcPackagesSetting = applicationSettingsProvider.GetOrCreateProperty<string[]>(nameof(ForceCheckCrcPackages), new string[0]);
        }

        public bool ForceCheckPackageSize
        {
            get => _forceCheckPackageSizeSetting.Value;
            set => _forceCheckPackageSizeSetting.Value = value;
        }

        public string[] ForceCheckCrcPackages
        {
            // A stored null reads as a new empty array, so callers never get null from this
            // getter.
            get => _forceCheckCrcPackagesSetting.Value ?? new string[0];
            set => _forceCheckCrcPackagesSetting.Value = value;
        }
    }
}
