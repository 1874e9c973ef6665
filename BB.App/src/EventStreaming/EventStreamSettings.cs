/*
 * Holds event streaming settings as persisted properties that start from defaults. The defaults
 * are the server URL provider's streaming URL, a 20 second timeout, no compression, and both
 * streaming and sampling enabled. Initialize overwrites them from dynamic configuration, and each
 * read property returns whatever is currently stored.
 */
using BB.Features.Settings;
using DynamicConfig;
using System;

namespace BB.App.EventStreaming
{
    public class EventStreamSettings : IEventStreamSettings
    {
        private readonly SettingProperty<string> _serviceUrlSetting;
        private readonly SettingProperty<int> _httpTimeoutSetting;
        private readonly SettingProperty<ContentCompressionMode> _compressionModeSetting;
        private readonly SettingProperty<bool> _isEnabledSetting;
        private readonly SettingProperty<bool> _isSamplingEnabledSetting;

        public EventStreamSettings(ApplicationSetttingsProvider settingsProvider, GameServerUrlsProvider serverUrlsProvider)
        {
            _serviceUrlSetting = settingsProvider.GetOrCreateProperty("EventStreamServiceUrl", serverUrlsProvider.EventStreamingServiceUrl);
            // The timeout is in seconds; the HTTP sender converts it with TimeSpan.FromSeconds.
            _httpTimeoutSetting = settingsProvider.GetOrCreateProperty("EventStreamHttpTimeout", 20);
            _compressionModeSetting = settingsProvider.GetOrCreateProperty("EventStreamCompressionMode", ContentCompressionMode.None);
            _isEnabledSetting = settingsProvider.GetOrCreateProperty("EventStreamIsEnabled", true);
            _isSamplingEnabledSetting = settingsProvider.GetOrCreateProperty("EventStreamIsSamplingEnabled", true);
        }

        public virtual string Url => _serviceUrlSetting.Value;
        public int Timeout => _httpTimeoutSetting.Value;
        public ContentCompressionMode CompressionMode => _compressionModeSetting.Value;
        public bool IsEnabled => _isEnabledSetting.Value;
        public bool IsSamplingEnabled => _isSamplingEnabledSetting.Value;
        /// <summary>
        /// Configured means the stored URL differs from the empty string. For example, after
        /// Initialize stores an empty service_url, IsConfigured becomes false and the service skips
        /// starting the stream.
        /// </summary>
        public bool IsConfigured => Url != string.Empty;

        public virtual void Initialize(IDynamicConfig dynamicConfig)
        {
            // Unlike compression, the URL, timeout and both flags are overwritten with whatever
            // the configuration returns.
            _serviceUrlSetting.Value = dynamicConfig.Get<string>("event_streaming:service_url");
            _httpTimeoutSetting.Value = dynamicConfig.Get<int>("http:timeout");
            // A compression mode that does not parse leaves the previous value in place. Parsing
            // ignores case, so "gzip" matches Gzip.
            if (Enum.TryParse(dynamicConfig.Get<string>("event_streaming:compression_mode"), true, out ContentCompressionMode compressionMode))
            {
                _compressionModeSetting.Value = compressionMode;
            }
            _isEnabledSetting.Value = dynamicConfig.Get<bool>("event_streaming:enabled");
            _isSamplingEnabledSetting.Value = dynamicConfig.Get<bool>("event_streaming:sampling_enabled");
        }
    }
}
