/*
 * Asynchronous friends-centre API covering user profiles, friend lists, friends for gifting,
 * invitations, inventory, friend syncing and map-join data. Several actions come as two overloads,
 * one taking a source string and one without it. Every method returns a Task, typed with a
 * response or model where data is read back.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Friends.Dto;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.InviteFriends.Models;
using BB.Features.Models.Rewards;
using BB.Features.SocialNetwork.Friends.Communication.Models;
using BB.Features.SocialNetwork.Friends.Models;

namespace BB.Features.SocialNetwork.Friends.Communication
{
    public interface ISocialNetworkFriendsCenterApi
    {
        Task<FriendsCenterUserResponse> GetUserAsync(string userId);
        /// <summary>
        /// Overload that adds a source string; the overload above sends no source.
        /// </summary>
        Task<FriendsCenterUserResponse> GetUserAsync(string userId, string source);
        Task<FriendsCenterFriendsResponse> GetFriendsAsync(int offset, int size);
        /// <summary>
        /// Paged by offset and size like GetFriendsAsync, with an optional name that defaults to
        /// null.
        /// </summary>
        Task<FriendsCenterFriendsResponse> GetFriendsV2Async(int offset, int size, string name = null);
        /// <summary>
        /// Friends for gifting are filtered by a FriendsFilter and by the message type, reward type
        /// and giftable item of the gift.
        /// </summary>
        Task<GetAllFriendsForGiftingResponse> GetFriendsForGiftingAsync(FriendsFilter filter, MessageType messageType, RewardType rewardType, GiftableItem giftableItem);
        Task<FriendsCenterPendingInvitationsResponse> GetPendingInvitationsAsync();
        Task<FriendsCenterInventoryResponse> GetInventoryAsync(string userId);
        Task<FriendsCenterInventoryResponse> GetInventoryV2Async(string userId);
        /// <summary>
        /// Creating, accepting, declining and unfriending each take the other user's id, with or
        /// without a source.
        /// </summary>
        Task CreateInvitationAsync(string userId, string source);
        Task CreateInvitationAsync(string userId);
        Task AcceptInvitationAsync(string userId, string source);
        Task AcceptInvitationAsync(string userId);
        Task DeclineInvitationAsync(string userId, string source);
        Task DeclineInvitationAsync(string userId);
        Task UnfriendUserAsync(string userId, string source);
        Task UnfriendUserAsync(string userId);
        Task ViewUserInvitationAsync();
        Task<FriendsCenterSyncFriendsResponse> GetFriendsToSyncCountAsync();
        Task<FriendsCenterFriendsToSyncResponse> GetFriendsToSyncAsync();
        /// <summary>
        /// Takes the ids of the users to sync as a string array and returns no data.
        /// </summary>
        Task SyncFriendsAsync(string[] userIds);
        /// <summary>
        /// Takes a loadSize and returns a RallyFriendsModel directly rather than a response type.
        /// </summary>
        Task<RallyFriendsModel> GetRallyFriendsModelAsync(int loadSize);
        Task<FriendsCenterMapJoinDataResponse> GetMapJoinFriendDataAsync();
        Task SendMapJoinTooltipViewedAsync();
    }
}
