/*
 * Requests a new login token and returns it asynchronously as a LoginTokenDto.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication
{
    public interface IRefreshLoginTokenApi
    {
        Task<LoginTokenDto> RefreshLoginTokenAsync();
    }
}
