/*
 * Login service settings: whether the service is enabled, whether silent mode is on, and a login
 * attempt count.
 */
namespace BB.Features.UserService.Login
{
    public interface ILoginServiceSettings
    {
        #region Public Properties

        bool Enabled { get; }

        bool SilentModeEnabled { get; }

        int LoginAttempts { get; }

        #endregion
    }
}
