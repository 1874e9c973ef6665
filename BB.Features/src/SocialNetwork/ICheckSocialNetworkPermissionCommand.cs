/*
 * Checks and requests social network permissions asynchronously, each call returning a bool; the
 * requesting calls also take the source of the request.
 */
using System.Threading.Tasks;
using BB.SocialNetwork;

namespace BB.Features.SocialNetwork
{
    public interface ICheckSocialNetworkPermissionCommand
    {
        Task<bool> CheckAsync(SocialNetworkPermission permission);
        Task<bool> RequestAsync(SocialNetworkPermission permission, SocialNetworkPermissionRequestSource source);
        Task<bool> CheckAndRequestIfNoAsync(SocialNetworkPermission permission, SocialNetworkPermissionRequestSource source);
    }
}
