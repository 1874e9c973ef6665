/*
 * Authentication calls that take AuthenticationData and a cancellation token and return an
 * AuthenticationResponse. MergeAsync also takes the AccountDto to merge into.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication
{
    public interface IAuthenticationApi
    {
        Task<AuthenticationResponse> AuthenticateAsync(AuthenticationData authenticationData,
            CancellationToken token);

        Task<AuthenticationResponse> MergeAsync(AuthenticationData authenticationData, AccountDto mergeTo,
            CancellationToken token);
    }
}
