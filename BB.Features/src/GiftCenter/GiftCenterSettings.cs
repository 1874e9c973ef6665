/*
 * Maps the gift center's five boolean switches onto four feature flag names through the injected
 * facade, holding no state besides the facade itself.
 */
using BB.Features.FeatureFlags;

namespace BB.Features.GiftCenter
{
    /// <summary>
    /// Gift center switches read from feature flags on every property access.
    /// </summary>
    public class GiftCenterSettings : IGiftCenterSettings
    {
        /// <summary>
        /// Each constant is the key passed to IsFeatureEnabled, so renaming one changes which flag
        /// its property reads.
        /// </summary>
        private const string GiftCenterEnabledFeatureName = "gift_center_enabled";
        private const string SendGiftsEnabledFeatureName = "gift_center_send_request_gifts_enabled";
        /// <summary>
        /// Same flag as sending, so request support follows the send switch.
        /// </summary>
        private const string ReceiveGiftsEnabledFeatureName = "gift_center_send_request_gifts_enabled";
        private const string ShowSocialFeaturesEnabledFeatureName = "gift_center_show_facebook_features_enabled";
        /// <summary>
        /// Unlike the other keys, this one has no gift_center_ prefix. It is read only by
        /// SupportsGiftsWithoutSocialFeatures.
        /// </summary>
        private const string GiftsWithoutSocialFeatures = "gifts_without_facebook";

        private readonly IFeatureFlagsFacade _featureFlagsFacade;

        public GiftCenterSettings(IFeatureFlagsFacade featureFlagsFacade)
        {
            _featureFlagsFacade = featureFlagsFacade;
        }
        
        public bool SupportsGiftCenter => _featureFlagsFacade.IsFeatureEnabled(GiftCenterEnabledFeatureName);

        public bool SupportsSendGifts =>
            _featureFlagsFacade.IsFeatureEnabled(SendGiftsEnabledFeatureName);

        public bool SupportsRequestGifts =>
            _featureFlagsFacade.IsFeatureEnabled(ReceiveGiftsEnabledFeatureName);
           
        public bool SupportsShowingSocialFeatures => _featureFlagsFacade.IsFeatureEnabled(ShowSocialFeaturesEnabledFeatureName);

        /// <summary>
        /// Read independently of SupportsShowingSocialFeatures, because the two use separate flags,
        /// so both can be enabled at once.
        /// </summary>
        public bool SupportsGiftsWithoutSocialFeatures => _featureFlagsFacade.IsFeatureEnabled(GiftsWithoutSocialFeatures);
    }
}
