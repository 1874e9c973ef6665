/*
 * Reads the standalone tutorial's enabled flag and its supported login modes from dynamic config
 * once, at construction.
 */
using BB.Features.Communication;
using DynamicConfig;
using System.Linq;

namespace BB.App.StandaloneRound.Infrastructure
{
    internal class StandaloneTutorialSettings : IStandaloneTutorialSettings
    {
        private readonly LoginMode[] _supportedLoginModes;

        public StandaloneTutorialSettings(IDynamicConfig dynamicConfig)
        {
            Enabled = dynamicConfig.Get<bool>("ftue:standaloneRoundEnabled");
            _supportedLoginModes = dynamicConfig.GetArrayOf<LoginMode>("ftue:standalone_supported_login_modes");
        }

        public bool Enabled { get; }

        public bool IsLoginModeSupported(LoginMode loginMode)
        {
            // A linear search over the configured array; any mode absent from the config is
            // treated as unsupported.
            return _supportedLoginModes.Contains(loginMode);
        }
    }
}
