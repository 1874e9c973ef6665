/*
 * Builds the English notification texts for sends, collected rewards, requests, invites, rallies
 * and log uploads. Count-based messages all go through CreateMessage, which picks either a
 * singular sentence with no number or a plural sentence that starts with the count. Reward types
 * map to a singular/plural noun pair. In the send path, unknown types log an error and fall back
 * to Gift/Gifts; the collected path throws for anything other than Frame, Dauber or Smilie.
 */
using System;
using BB.Features.InGameNotifications;
using BB.Features.Models.Rewards;
using BB.Utils;
using XLog;

namespace BB.Features.InGameNotifications
{
    public class InGameNotificationMessageProvider : IInGameNotificationMessageProvider
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(InGameNotificationMessageProvider));

        private const string HasBeenSentFormat = "{0} has been sent!";
        private const string HaveBeenSentFormat = "{0} {1} have been sent!";

        private const string YourRequestHasBeenSent = "Your request has been sent! ";
        private const string Credit = "Credit";
        private const string Credits = "Credits";
        private const string PowerUpPack = "Power-up Pack";
        private const string PowerUpPacks = "Power-up Packs";
        private const string SlotsSpinPack = "Slots Spin Pack";
        private const string SlotsSpinPacks = "Slots Spin Packs";
        private const string Gift = "Gift";
        private const string Gifts = "Gifts";
        private const string Invite = "Invite";
        private const string Invites = "Invites";
        private const string Rally = "Rally";
        private const string Rallies = "Rallies";
        /// <summary>
        /// Plural template for giftable items; the item name is substituted first, so "Rose"
        /// becomes "Rose Items" before CreateMessage adds the count.
        /// </summary>
        private const string CollectionItems = "{0} Items";

        private const string Frame = "Frame";
        private const string Dauber = "Dauber";
        private const string SmileyCollected = "Smiley has been added to your inventory.";
        /// <summary>
        /// The first slot is the reward's name and the second its type word, so name "Star" with
        /// Frame gives "Star Frame has been added to your inventory."
        /// </summary>
        private const string RewardNameAndTypeCollectedFormat = "{0} {1} has been added to your inventory.";

        private const string LogSentMessageFormat = "Log #{0} is sent";
        private const string LogNotSentMessage = "Log is not sent";

        #region IInGameNotificationMessageProvider Members

        public string GetSendRewardMessage(RewardType reward, int count)
        {
            string singular, plural;
            switch (reward)
            {
                case RewardType.Credits:
                    singular = Credit;
                    plural = Credits;
                    break;
                case RewardType.Powerups:
                    singular = PowerUpPack;
                    plural = PowerUpPacks;
                    break;
                case RewardType.SlotSpins:
                    singular = SlotsSpinPack;
                    plural = SlotsSpinPacks;
                    break;
                // Unlisted reward types still produce a message rather than failing: the error is
                // logged and the generic Gift wording is used.
                default:
                    Log.Error(string.Format("Can not create message for {0}", reward));
                    singular = Gift;
                    plural = Gifts;
                    break;
            }

            return CreateMessage(singular, plural, count);
        }

        public string GetRewardCollectedMessage(RewardType reward, string rewardName)
        {
            switch (reward)
            {
                case RewardType.Frame:
                    return string.Format(RewardNameAndTypeCollectedFormat, rewardName, Frame);
                case RewardType.Dauber:
                    return string.Format(RewardNameAndTypeCollectedFormat, rewardName, Dauber);
                // Smilie ignores rewardName and returns a fixed sentence.
                case RewardType.Smilie:
                    return SmileyCollected;
            }

            // Any other type reaches this throw, including Credits, so callers must only pass the
            // three types above.
            throw new NotSupportedException(string.Format("The reward message for {0} is not supported.", reward));
        }

        public string GetRequestRewardMessage()
        {
            return YourRequestHasBeenSent;
        }

        public string GetInviteMessage(int count)
        {
            return CreateMessage(Invite, Invites, count);
        }

        public string GetRallyMessage(int count)
        {
            return CreateMessage(Rally, Rallies, count);
        }

        public string GetSendBackMessage(int count)
        {
            return CreateMessage(Gift, Gifts, count);
        }

        public string GetSendGiftableItemMessage(string giftableItemName, int count)
        {
            return CreateMessage(giftableItemName, string.Format(CollectionItems, giftableItemName), count);
        }

        public string GetLogSentMessage(string logId)
        {
            return string.Format(LogSentMessageFormat, logId);
        }

        public string GetLogNotSentMessage()
        {
            return LogNotSentMessage;
        }

        #endregion

        /// <summary>
        /// Counts of 2 or more use the plural form with the number, so 3 with Credits gives "3
        /// Credits have been sent!". Counts of 1, 0 and below all fall to the singular form with no
        /// number, such as "Credit has been sent!".
        /// </summary>
        private static string CreateMessage(string singular, string plural, int count)
        {
            if (count >= 2)
            {
                return string.Format(HaveBeenSentFormat, count, plural);
            }

            return string.Format(HasBeenSentFormat, singular);
        }
    }
}
