/*
 * Keeps the shared AuthenticationInfo in step with the persisted application settings. The
 * constructor seeds it from the stored last user ID and login type, then subscribes to both
 * settings' change events; Dispose removes the same two handlers. When the user ID changes, the
 * old UserId moves into LastUserId before the new ID is stored, so the info always holds the
 * current account and the one before it.
 */
using BB.Features.Composition.Infra;
using BB.Features.Communication;
using BB.Features.Settings;

namespace BB.Features.IdentityVerification
{
    internal sealed class AuthenticationInfoUpdater : IRootScopeInitializer
    {
        private readonly ApplicationSettings _applicationSettings;
        private readonly AuthenticationInfo _authenticationInfo;

        public AuthenticationInfoUpdater(ApplicationSettings applicationSettings, AuthenticationInfo authenticationInfo)
        {
            _applicationSettings = applicationSettings;
            _authenticationInfo = authenticationInfo;

            // At start both UserId and LastUserId get the same stored value, so they compare equal
            // until the first change arrives.
            _authenticationInfo.LastUserId = (string)_applicationSettings.LastUserId;
            _authenticationInfo.LoginType = (LoginMode)_applicationSettings.LastLoginType;
            _authenticationInfo.UserId = (string)_applicationSettings.LastUserId;

            _applicationSettings.LastLoginType.ValueChanged += OnLastLoginTypeChanged;
            _applicationSettings.LastUserId.ValueChanged += OnLastUserIdChanged;
        }

        public void Dispose()
        {
            _applicationSettings.LastLoginType.ValueChanged -= OnLastLoginTypeChanged;
            _applicationSettings.LastUserId.ValueChanged -= OnLastUserIdChanged;
        }

        private void OnLastUserIdChanged(string userId)
        {
            // Order matters: copying before overwriting keeps the prior account; swapping these
            // two lines would leave both properties holding the new ID.
            _authenticationInfo.LastUserId = _authenticationInfo.UserId;
            _authenticationInfo.UserId = userId;
        }

        private void OnLastLoginTypeChanged(LoginMode loginType)
        {
            _authenticationInfo.LoginType = loginType;
        }
    }
}
