/*
 * Entry point for authenticating, merging accounts and logging out, with each operation keyed by
 * login mode.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    public interface IAuthenticationFacade
    {
        Task<AuthenticateResult> AuthenticateAsync(LoginMode loginMode, LoginData loginData, CancellationToken token);
        /// <summary>
        /// Merges toward the account given as to, using the new login mode and its authentication
        /// data; the result is a full AuthenticationResponse, not a bool.
        /// </summary>
        Task<AuthenticationResponse> MergeAccountsAsync(LoginMode newLoginMode, AuthenticationData authenticationData,
            AccountDto to, CancellationToken token);
        Task LogoutAsync(LoginMode loginMode);
    }
}
