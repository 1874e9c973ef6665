/*
 * Reads the "identity_verification:enabled" flag from the dynamic config once, at construction;
 * the get-only property keeps that value for the instance's lifetime.
 */
using DynamicConfig;

namespace BB.Features.IdentityVerification
{
    internal sealed class IdentityVerificationSettings : IIdentityVerificationSettings
    {
        public IdentityVerificationSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("identity_verification:enabled");
        }

        public bool Enabled { get; }
    }
}
