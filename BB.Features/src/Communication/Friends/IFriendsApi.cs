/*
 * Friends calls that fetch a paged list, rally friends, all friends filtered for a message or
 * gift, and one friend's info. Other calls collect invite rewards by reward pack ids and fetch the
 * friends center features.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Friends
{
    public interface IFriendsApi
    {
        /// <summary>
        /// start and limit select the page of friends to return.
        /// </summary>
        Task<GetFriendsResponse> GetFriendsAsync(int start, int limit);
        Task<GetRallyFriendsResponse> GetRallyFriendsAsync();
        /// <summary>
        /// Filters with a FriendsFilter value and also takes the message type, reward type and
        /// giftable item involved.
        /// </summary>
        Task<GetAllFriendsResponse> GetAllFriendsAsync(FriendsFilter filter, MessageType messageType,
            RewardType rewardType, GiftableItem giftableItem);
        Task<GetFriendInfoResponse> GetFriendInfoAsync(string userId);
        Task<GetRewardsForFriendInviteResponse> CollectRewardsForFriendsAsync(int[] rewardPackIds);
        Task<GetFriendsCenterFeaturesResponse> GetFriendsCenterFeaturesAsync();
    }
}
