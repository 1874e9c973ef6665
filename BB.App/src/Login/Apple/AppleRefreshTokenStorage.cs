/*
 * Persists the Apple refresh token in settings storage under one fixed key. The getter returns
 * null when the key is absent. Initialize copies the token from an account only when the account's
 * OAuth type is Apple, and otherwise leaves any stored token unchanged.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.User.Inventory;

using BB.SettingsStorage;

namespace BB.App.Login.Apple
{
    public class AppleRefreshTokenStorage : IAppleRefreshTokenStorage, IUserSettingsInitializer
    {
        private const string RefreshTokenKey = "apple-id-refresh-token";

        private readonly ISettingsStorage _settingsStorage;

        public AppleRefreshTokenStorage(ISettingsStorage settingsStorage)
        {
            _settingsStorage = settingsStorage;
        }

        public string RefreshToken
        {
            get
            {
                if (!_settingsStorage.TryGetValue(RefreshTokenKey, out string refreshToken))
                    return null;

                return refreshToken;
            }
            set
            {
                _settingsStorage.SetValue(RefreshTokenKey, value);
            }
        }

        /// <summary>
        /// Registered as an IUserSettingsInitializer in AppleLoginModule.
        /// </summary>
        public void Initialize(AccountDto account)
        {
            if (account.oAuth.type == OAuthType.Apple)
                RefreshToken = account.oAuth.refreshToken;
        }
    }
}
