/*
 * Sends gifts or invitations to friends. SendGiftAsync wraps its response in an operation result,
 * while InviteFriendsAsync returns the response directly, so callers unwrap them differently.
 */
using System.Threading.Tasks;
using Core;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter {
    public interface ISendFriendRequestFacade {
        Task<IOperationResult<SendMessageResponse>> SendGiftAsync(FriendViewModel[] friends, MessageType message,
            RewardType rewardType, GiftableItem giftableItem);
        Task<SendMessageResponse> InviteFriendsAsync(FriendViewModel[] friends, MessageType message);
    }
}
