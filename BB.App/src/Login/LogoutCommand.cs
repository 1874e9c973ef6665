/*
 * Logs out of the account type saved as the last login. It first clears that saved type, then logs
 * out through the authentication facade, then through the mode-specific logout API. The two awaits
 * run one after the other.
 */
using BB.Features.Communication;
using BB.Features.Settings;
using System.Threading.Tasks;
using XLog;

namespace BB.App.Login
{
    internal class LogoutCommand : ILogoutCommand
    {
        private readonly ApplicationSettings _applicationSettings;
        private readonly AuthenticationFacade _authenticationFacade;
        private readonly ILogoutApiFactory _logoutApiFactory;

        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(LogoutCommand));

        public LogoutCommand(ApplicationSettings applicationSettings, AuthenticationFacade authenticationFacade, ILogoutApiFactory logoutApiFactory)
        {
            _applicationSettings = applicationSettings;
            _authenticationFacade = authenticationFacade;
            _logoutApiFactory = logoutApiFactory;
        }

        public async Task LogoutAsync()
        {
            LoginMode loginType = _applicationSettings.LastLoginType;
            // Cleared before anything else, so even a None or failing logout leaves the saved type
            // at None.
            _applicationSettings.LastLoginType.Value = LoginMode.None;

            if (loginType == LoginMode.None)
            {
                Log.Warn($"Trying to log out from unsupported account {loginType}");
                return;
            }

            Log.Info($"Logout from {loginType} account");
            await _authenticationFacade.LogoutAsync(loginType);
            // Runs only after the facade logout has completed; the factory may hand back the
            // default API.
            await _logoutApiFactory.CreateApi(loginType).LogoutAsync();
        }
    }
}
