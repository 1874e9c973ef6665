/*
 * Reads the Apple sign-in enabled flag from dynamic config once, when constructed, and Enabled
 * keeps that value afterwards.
 */
using DynamicConfig;

namespace BB.Features.Login
{
    internal sealed class AppleSignInSettings : IAppleSignInSettings
    {
        #region IAppleSignInSettings implementation

        public AppleSignInSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("apple_sign_in:enabled");
        }

        public bool Enabled { get; }

        #endregion
    }
}
