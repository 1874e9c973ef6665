/*
 * Exposes two application settings for package file checks: a flag to force a size check and a
 * list of packages to force a CRC check on.
 */
using System;

namespace BB.Features.Settings
{
    internal class CheckPackageFileSettings
    {
        public readonly SettingProperty<bool> ForceCheckPackageSize;

        public readonly SettingProperty<string[]> ForceCheckCrcPackages;

        public CheckPackageFileSettings(ApplicationSetttingsProvider applicationSettingsProvider)
        {
            ForceCheckPackageSize = applicationSettingsProvider.GetOrCreateProperty("ForceCheckPackageSize", false);
            // The default is an empty array, not null, so callers can iterate the value without a
            // null check.
            ForceCheckCrcPackages = applicationSettingsProvider.GetOrCreateProperty("ForceCheckCrcPackages", Array.Empty<string>());
        }
    }
}
