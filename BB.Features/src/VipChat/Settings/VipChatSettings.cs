/*
 * Tracks the vip_chat_enabled flag by reading it once at construction and again on each change
 * notification from the feature flags facade. IsEnabledChanged fires only when the new value
 * differs from the cached one. The remaining properties read the dynamic config on every access
 * instead of caching, and Language comes from the current UI culture rather than from the config.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BB.Features.FeatureFlags;
using DynamicConfig;

namespace BB.Features.VipChat.Settings
{
    /// <summary>
    /// The VIP chat is on while its feature flag is; its hosts, studio and colours come from the
    /// vip_chat section of the dynamic config (ConfigConstants.VipChat_*), empty when missing.
    /// </summary>
    internal sealed class VipChatSettings : IVipChatSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string VipChatFeature = "vip_chat_enabled";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;
        private readonly IDynamicConfig _config;

        private bool _isEnabled;

        public VipChatSettings(IFeatureFlagsFacade featureFlagsFacade, IDynamicConfig config)
        {
            _featureFlagsFacade = featureFlagsFacade;
            _config = config;
            // Stays registered until Dispose unregisters it.
            _featureFlagsFacade.RegisterObserver(this);
            _isEnabled = _featureFlagsFacade.IsFeatureEnabled(VipChatFeature);
        }

        public event Action IsEnabledChanged = () => { };

        public bool IsEnabled => _isEnabled;

        public string BaseUrl => Read(ConfigConstants.VipChat_BaseUrl);

        public string HostUrl => Read(ConfigConstants.VipChat_HostUrl);

        public string WebSocketHost => Read(ConfigConstants.VipChat_WebSocketHost);

        public string FileUploadHost => Read(ConfigConstants.VipChat_FileUploadHost);

        public string StudioId => Read(ConfigConstants.VipChat_StudioId);

        /// <summary>
        /// Uses the two-letter ISO code of the current UI culture, for example "en" for an English
        /// culture.
        /// </summary>
        public string Language => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

        public string ActivationBackgroundColor => Read(ConfigConstants.VipChat_ActivationBackgroundColor);

        /// <summary>
        /// False both when the key is absent and when it holds false.
        /// </summary>
        public bool IsGatewayEnabled => _config.TryGet(ConfigConstants.VipChat_GatewayEnabled, out bool enabled) && enabled;

        /// <summary>
        /// Starts empty and nothing in this class adds to it; the proxy hands it to the SDK
        /// configuration.
        /// </summary>
        public Dictionary<string, string> QueryParams { get; } = new Dictionary<string, string>();

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            // Only this flag is observed, so OnFeatureFlagChanged ignores its argument and rereads
            // this flag.
            return featureFlag == VipChatFeature;
        }

        public void OnFeatureFlagChanged(string featureFlag)
        {
            bool isEnabled = _featureFlagsFacade.IsFeatureEnabled(VipChatFeature);
            // For example, a notification that leaves the flag true raises nothing.
            if (isEnabled != _isEnabled)
            {
                _isEnabled = isEnabled;
                IsEnabledChanged();
            }
        }

        public void Dispose()
        {
            _featureFlagsFacade.UnregisterObserver(this);
        }

        private string Read(string key)
        {
            // A missing key reads as an empty string.
            return _config.TryGet(key, out string value) ? value : string.Empty;
        }
    }
}
