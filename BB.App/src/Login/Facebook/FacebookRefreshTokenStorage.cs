/*
 * Keeps the Facebook limited-login refresh token in settings storage under one fixed key. The
 * getter returns null when nothing is stored, and FacebookContext writes null here on logout.
 */
using BB.SettingsStorage;

namespace BB.App.Login.Facebook
{
    public class FacebookRefreshTokenStorage : IFacebookRefreshTokenStorage
    {
        private const string RefreshTokenKey = "facebook-limited-id-refresh-token";

        private readonly ISettingsStorage _settingsStorage;

        public FacebookRefreshTokenStorage(ISettingsStorage settingsStorage)
        {
            _settingsStorage = settingsStorage;
        }

        public string LimitedRefreshToken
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
    }
}
