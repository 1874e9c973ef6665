/*
 * Refreshes the session asynchronously, starting from the current session token.
 */
using System.Threading.Tasks;

namespace BB.Features.UserService.Login.Command
{
    public interface IRefreshSessionTokenCommand
    {
        #region Public Methods

        Task RefreshAsync(string currentSessionToken);

        #endregion
    }
}
