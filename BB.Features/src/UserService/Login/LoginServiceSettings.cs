/*
 * Reads the login-service switches and the attempt count from dynamic config once, in the
 * constructor, so a later config change is not seen by an existing instance.
 */
using DynamicConfig;

namespace BB.Features.UserService.Login
{
    public class LoginServiceSettings : ILoginServiceSettings
    {
        public LoginServiceSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("login_service:enabled");
            SilentModeEnabled = dynamicConfig.Get<bool>("login_service:silent_mode_enabled");
            LoginAttempts = dynamicConfig.Get<int>("login_service:login_attempts");
        }

        public bool SilentModeEnabled { get; }
        public bool Enabled { get; }
        public int LoginAttempts { get; }
    }
}
