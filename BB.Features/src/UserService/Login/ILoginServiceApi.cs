/*
 * Login service calls: logging in with a login token, and refreshing with a refresh token. Both
 * also send the seven client description strings that IClientInfo exposes, in the same order for
 * each call.
 */
using BB.Features.UserService.Login.Model;
using System.Threading.Tasks;

namespace BB.Features.UserService.Login
{
    public interface ILoginServiceApi
    {
        #region Public Methods

        /// <summary>
        /// All eight parameters are strings, so the compiler cannot catch arguments passed in the
        /// wrong order.
        /// </summary>
        Task<LoginResponse> LoginAsync(
            string loginToken,
            string clientType,
            string clientVersion,
            string clientLanguage,
            string timeZone,
            string platformType,
            string containerType,
            string marketType);

        Task<RefreshResponse> RefreshAsync(
            string refreshToken,
            string clientType,
            string clientVersion,
            string clientLanguage,
            string timeZone,
            string platformType,
            string containerType,
            string marketType);

        #endregion
    }
}
