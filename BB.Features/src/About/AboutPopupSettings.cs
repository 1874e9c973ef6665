/*
 * Reads the about popup's three link URLs from dynamic config, and its payment-buttons feature
 * flag, once in the constructor. The values are exposed through get-only properties, so an
 * existing instance does not see later changes to the config or the flag.
 */
using DynamicConfig;

namespace BB.Features.About
{
    public class AboutPopupSettings : IAboutPopupSettings
    {
        private const string IsPaymentButtonsEnabledFeatureName = "is_payment_buttons_enabled_on_about_popup";
        
        public AboutPopupSettings(IDynamicConfig dynamicConfig, FeatureFlags.IFeatureFlagsFacade featureFlagsFacade)
        {
            TermsOfServiceUrl = dynamicConfig.Get<string>("links:terms");
            RewardsRulesUrl = dynamicConfig.Get<string>("links:rewards_rules");
            PaymentTermsUrl = dynamicConfig.Get<string>("links:payment_terms");
            IsPaymentButtonsEnabled = featureFlagsFacade.IsFeatureEnabled(IsPaymentButtonsEnabledFeatureName);
        }

        public string TermsOfServiceUrl { get; }

        public string RewardsRulesUrl { get; }

        public string PaymentTermsUrl { get; }

        public bool IsPaymentButtonsEnabled { get; }
    }
}
