/*
 * Fetches a VIP chat access token response asynchronously, cancellable by token.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Features.VipChat.Models;

namespace BB.Features.VipChat.Api
{
    public interface IVipChatApi
    {
        Task<VipChatAccessTokenResponse> GetAccessTokenAsync(CancellationToken cancellationToken);
    }
}
