/*
 * Fetches friends as view models for a given message type, reward type and giftable item.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Communication {
    public interface IFriendsProvider {
        Task<FriendViewModel[]> GetFriendsAsync(MessageType messageType, RewardType rewardType, GiftableItem giftableItem);
    }
}
