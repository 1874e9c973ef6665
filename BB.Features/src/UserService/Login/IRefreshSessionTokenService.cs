/*
 * Same shape as IRefreshSessionTokenCommand: an asynchronous refresh from the current session
 * token.
 */
using System.Threading.Tasks;

namespace BB.Features.UserService.Login
{
    public interface IRefreshSessionTokenService
    {
        #region Public Methods

        Task RefreshAsync(string currentSessionToken);

        #endregion
    }
}
