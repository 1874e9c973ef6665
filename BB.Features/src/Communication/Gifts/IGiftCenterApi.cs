/*
 * Gift center calls that load the center, accept daily gifts one reward type at a time or all at
 * once, and accept collection items by message ids. Others send messages, remove an exclusion by
 * message id and instrument a message by id.
 */
using System.Threading.Tasks;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts
{
    public interface IGiftCenterApi
    {
        Task<GiftCenterResponse> GetGiftCenterAsync();
        Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack);
        /// <summary>
        /// sendBack lists the reward types to send back, while the single-type call takes a bool
        /// instead.
        /// </summary>
        Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack);
        Task<AcceptCollectionGiftResponse> AcceptCollectionItemAsync(string[] messageIds);
        Task<SendMessageResponse> SendMessageAsync(MessageType messageType, string message, RewardType rewardType, int itemId);
        /// <summary>
        /// This overload also takes a request id, explicit recipients and a platform id, which the
        /// shorter overload lacks.
        /// </summary>
        Task<SendMessageResponse> SendMessageAsync(string requestId, MessageType messageType,
            string message, string[] recipients, RewardType rewardType, int platformId, int itemId);
        Task<GenericMessageResponse> RemoveExclusionAsync(string messageId);
        Task<GenericMessageResponse> InstrumentMessageAsync(string messageId);
    }
}
