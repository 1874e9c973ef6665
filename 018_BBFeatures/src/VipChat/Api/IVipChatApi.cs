using System.Threading;
using System.Threading.Tasks;


namespace BB.Features.VipChat.Api
{
    public interface IVipChatApi
    {
        Task<VipChatAccessTokenResponse> GetAccessTokenAsync(CancellationToken cancellationToken);
    }
}
