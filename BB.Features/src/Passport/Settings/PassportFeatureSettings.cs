/*
 * Decides whether the passport feature is on by combining a flag read once from dynamic config at
 * construction with a server flag taken from the account at initialization; both must be true.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.User.Inventory;
using DynamicConfig;

namespace BB.Features.Passport.Settings
{
    public class PassportFeatureSettings : IPassportFeatureSettings, IUserSettingsInitializer
    {
        private readonly bool _isFeatureActiveInConfig;
        private bool _isFeatureActiveOnServer;

        public PassportFeatureSettings(IDynamicConfig dynamicConfig)
        {
            // If the key is missing or can't be read as a bool, the config flag stays false and
            // the feature stays off.
            if (dynamicConfig.TryGet("passport:enabled", out bool configSetting))
            {
                _isFeatureActiveInConfig = configSetting;
            }
        }

        public bool IsFeatureActive => _isFeatureActiveInConfig && _isFeatureActiveOnServer;

        public void Initialize(AccountDto account)
        {
            // A null passport block leaves the server flag as it was, which is false unless set
            // earlier.
            if (account.game.passport != null)
            {
                _isFeatureActiveOnServer = account.game.passport.enabled;
            }
        }
    }
}
