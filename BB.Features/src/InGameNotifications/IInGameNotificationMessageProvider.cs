/*
 * Produces the text of each in-game notification: sent, collected and requested rewards, invites,
 * rallies, send-backs, giftable items, and a log sent or not sent. Each takes the counts, names or
 * log id it needs.
 */
namespace BB.Features.InGameNotifications
{
    using BB.Features.Models.Rewards;

    public interface IInGameNotificationMessageProvider
    {
        string GetSendRewardMessage(RewardType reward, int count);

        string GetRewardCollectedMessage(RewardType reward, string rewardName);

        string GetRequestRewardMessage();

        string GetInviteMessage(int count);

        string GetRallyMessage(int count);

        string GetSendBackMessage(int count);

        string GetSendGiftableItemMessage(string giftableItemName, int count);

        string GetLogSentMessage(string logId);

        string GetLogNotSentMessage();
    }
}
