/*
 * Reads the privacy-policy URL once, in the constructor, from dynamic config key
 * links:privacy_policy into a readonly field.
 */
namespace BB.Features.PrivacyPolicy
{
    using global::DynamicConfig;

    public class PrivacyPolicySettings
    {
        public readonly string PrivacyPolicyUrl;

        public PrivacyPolicySettings(IDynamicConfig config)
        {
            PrivacyPolicyUrl = config.Get<string>("links:privacy_policy");
        }
    }
}
