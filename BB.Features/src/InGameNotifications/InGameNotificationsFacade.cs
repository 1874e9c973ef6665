/*
 * Turns high-level events into queued notifications. Each public method asks the message provider
 * for text, pairs it with an icon and hands both to the manager through ShowNotification. Sends,
 * collected rewards, giftable items and send-backs use the gift box icon; log results, reward
 * requests, invites and rallies use the BlitzyHead icon. Every notification runs for the default
 * 3000 ms except the log-sent one.
 */
using BB.Features.InGameNotifications;
using BB.Features.Models.Rewards;

namespace BB.Features.InGameNotifications
{
    internal class InGameNotificationsFacade : IInGameNotificationsFacade
    {
        /// <summary>
        /// Ten seconds for the log-sent notice, versus the 3000 ms default used by every other
        /// method here.
        /// </summary>
        private const int ShowLogSentDurationMs = 10000;

        private readonly IInGameNotificationsManager _manager;
        private readonly IInGameNotificationMessageProvider _messageProvider;

        public InGameNotificationsFacade(IInGameNotificationsManager manager,
            IInGameNotificationMessageProvider messageProvider)
        {
            _manager = manager;
            _messageProvider = messageProvider;
        }

        public void ShowSendRewardNotification(RewardType reward, int count)
        {
            var message = _messageProvider.GetSendRewardMessage(reward, count);
            ShowNotification(message, InGameNotificationIconInfo.CreateGiftBox());
        }

        public void ShowRewardCollectedNotification(RewardType reward, string rewardName)
        {
            // GetRewardCollectedMessage throws NotSupportedException for types other than Frame,
            // Dauber and Smilie. That exception reaches this method's caller before anything is
            // queued.
            var message = _messageProvider.GetRewardCollectedMessage(reward, rewardName);
            ShowNotification(message, InGameNotificationIconInfo.CreateGiftBox());
        }

        public void ShowSendGiftableItemNotification(string giftableItemName, int count)
        {
            var message = _messageProvider.GetSendGiftableItemMessage(giftableItemName, count);
            ShowNotification(message, InGameNotificationIconInfo.CreateGiftBox());
        }

        public void ShowLogSentNotification(string logId)
        {
            var message = _messageProvider.GetLogSentMessage(logId);
            // This call passes the longer duration explicitly; all other show methods rely on the
            // default.
            ShowNotification(message, InGameNotificationIconInfo.CreateBlitzyHead(), ShowLogSentDurationMs);
        }

        public void ShowLogNotSentNotification()
        {
            var message = _messageProvider.GetLogNotSentMessage();
            ShowNotification(message, InGameNotificationIconInfo.CreateBlitzyHead());
        }

        public void ShowRequestRewardNotification()
        {
            var message = _messageProvider.GetRequestRewardMessage();
            ShowNotification(message, InGameNotificationIconInfo.CreateBlitzyHead());
        }

        public void ShowInviteFriendNotification(int count)
        {
            var message = _messageProvider.GetInviteMessage(count);
            ShowNotification(message, InGameNotificationIconInfo.CreateBlitzyHead());
        }

        public void ShowRallyFriendNotification(int count)
        {
            var message = _messageProvider.GetRallyMessage(count);
            ShowNotification(message, InGameNotificationIconInfo.CreateBlitzyHead());
        }

        public void ShowSendBackNotification(int count)
        {
            var message = _messageProvider.GetSendBackMessage(count);
            ShowNotification(message, InGameNotificationIconInfo.CreateGiftBox());
        }

        /// <summary>
        /// Defaults to InGameNotificationConstants.DefaultDurationMs, so only callers that pass a
        /// duration override the three seconds.
        /// </summary>
        private void ShowNotification(string message, InGameNotificationIconInfo iconInfo, int durationMs = InGameNotificationConstants.DefaultDurationMs)
        {
            _manager.AddNotification(message, iconInfo, durationMs);
        }
    }
}
