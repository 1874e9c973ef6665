/*
 * Exposes crash-reporting options as read-write properties, each backed by a setting property
 * obtained from the given provider under a fixed key. Every getter and setter goes straight to its
 * setting's Value, so changes pass through the provider's storage rather than being held in this
 * class. Default values are supplied when the properties are obtained in the constructor.
 */
using System;
using BB.Crashes;
using BB.Features.Composition.Infra;
using BB.Features.Settings;

namespace BB.Features.Crashes
{
    public sealed class StoredCrashReportingSettings : IStoredCrashReportingSettings
    {
        /// <summary>
        /// Passed as the default for the endpoint key.
        /// </summary>
        private const string DefaultEndpointUrl = "https://in.appcenter.ms/logs?Api-Version=1.0.0";

        private const string EndpointUrlKey = "CrashReportingEndpointUrl";
        private const string InstallationIdKey = "CrashReportingInstallationId";
        private const string HandleUnmanagedCrashesKey = "CrashReportingHandleUnmanagedCrashes";
        private const string SendRetryCountKey = "CrashReportingSendRetryCount";
        private const string ReportToEventStreamKey = "CrashReportingReportToEventStream";

        private readonly SettingProperty<string> _endpointUrlSetting;
        private readonly SettingProperty<string> _installationIdSetting;
        private readonly SettingProperty<bool> _handleUnmanagedCrashesSetting;
        private readonly SettingProperty<int> _sendRetryCountSetting;
        private readonly SettingProperty<bool> _reportToEventStreamSetting;

        public StoredCrashReportingSettings(PropertyProvider propertyProvider)
        {
            _endpointUrlSetting = propertyProvider.GetOrCreateProperty<string>(EndpointUrlKey, DefaultEndpointUrl);
            // A new GUID string in the hyphenated "D" form is generated on every construction and
            // offered as the default for the installation id key.
            _installationIdSetting = propertyProvider.GetOrCreateProperty<string>(InstallationIdKey, Guid.NewGuid().ToString("D"));
            _handleUnmanagedCrashesSetting = propertyProvider.GetOrCreateProperty(HandleUnmanagedCrashesKey, false);
            // Defaults are: unmanaged crashes not handled, zero send retries, and no event-stream
            // reporting.
            _sendRetryCountSetting = propertyProvider.GetOrCreateProperty(SendRetryCountKey, 0);
            _reportToEventStreamSetting = propertyProvider.GetOrCreateProperty(ReportToEventStreamKey, false);
        }

        public string EndpointUrl
        {
            get => _endpointUrlSetting.Value;
            set => _endpointUrlSetting.Value = value;
        }

        public string InstallationId
        {
            get => _installationIdSetting.Value;
            set => _installationIdSetting.Value = value;
        }

        public bool HandleUnmanagedCrashes
        {
            get => _handleUnmanagedCrashesSetting.Value;
            set => _handleUnmanagedCrashesSetting.Value = value;
        }

        public int SendRetryCount
        {
            get => _sendRetryCountSetting.Value;
            set => _sendRetryCountSetting.Value = value;
        }

        public bool ReportToEventStream
        {
            get => _reportToEventStreamSetting.Value;
            set => _reportToEventStreamSetting.Value = value;
        }
    }
}
