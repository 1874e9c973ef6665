/*
 * Collects the application's persisted settings into one object. The constructor asks the provider
 * for one typed property per storage key and passes the default that applies when nothing is
 * stored yet. The public key constants let other code reach the same stored entries by their key
 * text. Defaults differ by kind: some strings start empty and others null, counters and numbers
 * start at zero, flags start false, and the two monitoring models start as null.
 */
using System;
using BB.Device;
using BB.Features.Communication;
using BB.Features.DeviceTypeMetrics;
using BB.Features.LoadingMonitoring;
using BB.Features.Resources.Remote.Models;
using Core.Utils;

namespace BB.Features.Settings
{
    /// <summary>
    /// Each field is a stored setting bound to a fixed storage key; renaming a key string orphans
    /// values already saved on devices.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// These keys are public constants rather than inline literals, so other code can address
        /// the same entries with identical text.
        /// </summary>
        public const string LastUserIdKey = "UserIdForCrashReport";
        public const string IsPreviewLastUserKey = "IsPreviewLastUser";
        /// <summary>
        /// This key backs the HasPendingUpdate property; it is not tied to a member with the same
        /// name.
        /// </summary>
        public const string HasApplicationUpdate = "HasApplicationUpdate";

        public const string CurrentVersionStaticDataProtocolHashKey = "CurrentVersionStaticDataProtocolHash";

        public const string DeviceScoreCalculatedKey = "DeviceScoreCalculated";
        public const string DeviceScoreKey = "DeviceScore";
        
        /// <summary>
        /// This is a plain string fixed at construction, unlike the SettingProperty fields, so it
        /// cannot be changed through this object afterwards.
        /// </summary>
        public readonly string InstallationIdentifier;
        
        public readonly SettingProperty<string> ServerUrl;
        public readonly SettingProperty<LoginMode> LastLoginType;
        public readonly SettingProperty<LoginMode> LastSuccessfulLoginType;
        public readonly SettingProperty<string> LastGuestUserId;
        public readonly SettingProperty<string> LastUserId;
        public readonly SettingProperty<bool> IsPreviewLastUser;

        public readonly SettingProperty<int> LaunchCount;
        public readonly SettingProperty<int> VersionLaunchCount;
        public readonly SettingProperty<string> LaunchedVersion;

        /// <summary>
        /// Launch count starts at 0 and is raised elsewhere, so both the first and the second
        /// reading of 1 count as first launch.
        /// </summary>
        public bool IsFirstLaunch => LaunchCount <= 1;
        /// <summary>
        /// The per-version counter uses the same threshold, so readings of 0 and 1 both count as
        /// the first launch of a version.
        /// </summary>
        public bool IsFirstVersionLaunch => VersionLaunchCount <= 1;

        public readonly SettingProperty<ResourceFormat> ResourceFormat;
        public readonly SettingProperty<int> ResolutionHeight;

        public readonly SettingProperty<int> UserSeed;

        public readonly SettingProperty<RemoteResourcePackageConfiguration[]> CustomResourcePackages;

        public readonly SettingProperty<bool> AkamaiDiagnosticsEnabled;

        public readonly SettingProperty<bool> HasPendingUpdate;
        public readonly SettingProperty<LoadingMonitoringSettingsModel> LoadingMonitoringSettings;
        public readonly SettingProperty<DeviceTypeMetricsSettingsModel> DeviceTypeMetricsSettings;
        public readonly SettingProperty<string> UserAgent;
        public readonly SettingProperty<double> FirstFrameRenderTime;
        public readonly SettingProperty<bool> ResourceMapDownloadedForVersion;
        public readonly SettingProperty<bool> StaticDataVerifiedForVersion;
        public readonly SettingProperty<string> CurrentVersionStaticDataProtocolHash;

        public readonly SettingProperty<bool> DeviceScoreCalculated;
        public readonly SettingProperty<float> DeviceScore;

        /// <summary>Stored under the keys the crash reporter's own settings read them from.</summary>
        public readonly SettingProperty<string> CrashReportingEndpointUrl;
        public readonly SettingProperty<bool> CrashReportingHandleUnmanagedCrashes;

        /// <summary>
        /// The random source is used only to draw the UserSeed default; the installation GUID comes
        /// from Guid.NewGuid instead.
        /// </summary>
        public ApplicationSettings(ApplicationSetttingsProvider settingsProvider, Random random)
        {
            // ServerUrl reads as an empty string when unset, while the user ids below read as
            // null, so checks for an unset value differ between them.
            ServerUrl = settingsProvider.GetOrCreateProperty<string>("ServerUrl", string.Empty);
            // Both login types read as LoginMode.None when nothing is stored.
            LastLoginType = settingsProvider.GetOrCreateProperty("LastLoginType", LoginMode.None);
            LastSuccessfulLoginType = settingsProvider.GetOrCreateProperty("LastSuccessfulLoginType", LoginMode.None);
            // The key text differs from the field name; keep it as is to read previously saved
            // data.
            LastGuestUserId = settingsProvider.GetOrCreateProperty<string>("LastLoginUserId", null);
            LastUserId = settingsProvider.GetOrCreateProperty<string>(LastUserIdKey, null);
            IsPreviewLastUser = settingsProvider.GetOrCreateProperty<bool>(IsPreviewLastUserKey, false);

            // Both counters read 0 when unset, so IsFirstLaunch and IsFirstVersionLaunch are true
            // on a fresh install.
            LaunchCount = settingsProvider.GetOrCreateProperty("LaunchCount", 0);
            VersionLaunchCount = settingsProvider.GetOrCreateProperty("VersionLaunchCount", 0);
            LaunchedVersion = settingsProvider.GetOrCreateProperty("LaunchedVersion", string.Empty);

            // The enum is qualified with Device because inside this class the simple name
            // ResourceFormat refers to the field, not the type.
            ResourceFormat = settingsProvider.GetOrCreateProperty("ResourceFormat", Device.ResourceFormat.Png);
            ResolutionHeight = settingsProvider.GetOrCreateProperty("ResolutionHeight", 0);

            // The random default is drawn on every construction but persisted only when no value
            // was stored yet, so a user keeps one seed in 0 to 99.
            UserSeed = settingsProvider.GetOrCreateProperty("EventStreamUserSeed", random.Next(100));

            // The default is an empty array rather than null, so reading an unset value yields no
            // packages.
            CustomResourcePackages = settingsProvider.GetOrCreateProperty(
                "RemoteResourcePackageConfiguration",
                Array<RemoteResourcePackageConfiguration>.Empty);

            // Both monitoring models default to null, so readers must handle a missing model.
            LoadingMonitoringSettings =
                settingsProvider.GetOrCreateProperty<LoadingMonitoringSettingsModel>(
                    "LoadingMonitoringSettings", null);

            DeviceTypeMetricsSettings =
                settingsProvider.GetOrCreateProperty<DeviceTypeMetricsSettingsModel>(
                    "DeviceTypeMetricsSettings", null);
            AkamaiDiagnosticsEnabled = settingsProvider.GetOrCreateProperty("AkamaiDiagnosticsEnabled", false);

            HasPendingUpdate = settingsProvider.GetOrCreateProperty(HasApplicationUpdate, false);
            // Keys built with nameof follow the member name, so renaming one of these fields
            // changes its storage key and strands values that are already saved.
            UserAgent = settingsProvider.GetOrCreateProperty(nameof(UserAgent), string.Empty);

            // The cast makes T infer as double to match the field; a bare 0 would infer int and
            // the assignment would not compile.
            FirstFrameRenderTime = settingsProvider.GetOrCreateProperty(nameof(FirstFrameRenderTime), (double)0);
            
            ResourceMapDownloadedForVersion = settingsProvider.GetOrCreateProperty(nameof(ResourceMapDownloadedForVersion), false);
            StaticDataVerifiedForVersion = settingsProvider.GetOrCreateProperty(nameof(StaticDataVerifiedForVersion), false);
            
            CurrentVersionStaticDataProtocolHash = settingsProvider.GetOrCreateProperty(CurrentVersionStaticDataProtocolHashKey, string.Empty);

            // Only the value is kept, so a fresh GUID is persisted once and reused on later
            // launches.
            InstallationIdentifier = settingsProvider.GetOrCreateProperty("InstallationIdentifier", 
                Guid.NewGuid().ToString("D"));
            
            // DeviceScore reads 0.0 both when unset and when stored as 0, so the separate flag is
            // the only way to tell the two apart.
            DeviceScoreCalculated = settingsProvider.GetOrCreateProperty(DeviceScoreCalculatedKey, false);
            // The 0.0f literal makes T infer as float to match the field's type.
            DeviceScore = settingsProvider.GetOrCreateProperty(DeviceScoreKey, 0.0f);
            // The endpoint URL defaults to null rather than an empty string.
            CrashReportingEndpointUrl = settingsProvider.GetOrCreateProperty<string>(nameof(CrashReportingEndpointUrl), null);
            CrashReportingHandleUnmanagedCrashes = settingsProvider.GetOrCreateProperty(nameof(CrashReportingHandleUnmanagedCrashes), false);
        }
    }
}
