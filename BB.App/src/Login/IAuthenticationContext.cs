/*
 * Per-mode authentication context: logs in with login data, saves an account DTO and logs out.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;

namespace BB.App.Login
{
    public interface IAuthenticationContext
    {
        Task<AuthenticationContextResult> LoginAsync(LoginData loginData, CancellationToken cancellationToken);
        void Save(AccountDto accountDto);
        Task LogoutAsync();
    }
}
