/*
 * Reads two login view flags from dynamic config once at construction; later config changes do not
 * reach these get-only properties.
 */
using DynamicConfig;

namespace BB.Features.Login
{
    internal sealed class LoginViewSettings : ILoginViewSettings
    {
        public LoginViewSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("login_view:enabled");
            ModePopupEnabled = dynamicConfig.Get<bool>("login_view:mode_popup_enabled");
        }

        public bool Enabled { get; }
        public bool ModePopupEnabled { get; }
    }
}
