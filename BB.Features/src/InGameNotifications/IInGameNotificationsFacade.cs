/*
 * Shows one in-game notification per kind. Its parameters match IInGameNotificationMessageProvider
 * one for one: reward type and count, reward name, counts, giftable item name and log id.
 */
namespace BB.Features.InGameNotifications
{
    using BB.Features.Models.Rewards;

    public interface IInGameNotificationsFacade
    {
        void ShowSendRewardNotification(RewardType reward, int count);

        void ShowRewardCollectedNotification(RewardType reward, string rewardName);

        void ShowRequestRewardNotification();

        void ShowInviteFriendNotification(int count);

        void ShowRallyFriendNotification(int count);

        void ShowSendBackNotification(int count);

        void ShowSendGiftableItemNotification(string giftableItemName, int count);

        void ShowLogSentNotification(string logId);

        void ShowLogNotSentNotification();
    }
}
