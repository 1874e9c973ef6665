/*
 * Links an account from AuthenticationData and returns a LinkAccountResponse; unlike the
 * authentication calls, it takes no cancellation token.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication.LinkAccount
{
    public interface ILinkAccountApi
    {
        Task<LinkAccountResponse> LinkAccountAsync(AuthenticationData authenticationData);
    }
}
