/*
 * Keeps the friends list for gifting and its summary flags. UpdateFriendsAsync takes message,
 * reward and item, a filter, an optional search string, a user to prioritize and the onlyFbFriends
 * switch. FilteredFriendsCount follows the filter.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.Features.GiftCenter.Views;

namespace BB.Features.GiftCenter {
    public interface IFriendsFacade {
        FriendViewModel[] Friends { get; }
        bool AnyGiftedFriends { get; }
        bool AnyActiveFriends { get; }
        bool AnyFriends { get; }
        int FilteredFriendsCount { get; }
        Task UpdateFriendsAsync(MessageType messageType, RewardType rewardType, GiftableItem giftableItem,
            GiftCenterFriendsFilter friendsFilter, bool withSearch, string searchString, string prioritizeUser, bool onlyFbFriends);
    }
}
