/*
 * Asynchronously sends consent and fetches friend sync info as a FriendsCenterSyncInfoResponse.
 */
using System.Threading.Tasks;
using BB.Features.SocialNetwork.Friends.Communication.Models;

namespace BB.Features.SocialNetwork.Friends.Communication
{
    public interface ISocialNetworkSyncFriendsApi
    {
        Task SendConsentAsync();
        Task<FriendsCenterSyncInfoResponse> GetSyncInfoAsync();
    }
}
