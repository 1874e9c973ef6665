/*
 * On the summary screen, handles the "…FromChestFlyEnded" events for coins, credits, powerups and
 * collection items. It maps the event name to a reward type and shows that reward's amount from
 * the current chest. It then marks that chest reward as shown in the chest progress model.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueRewardFromChestFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueRewardFromChestFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            RewardType rewardType;
            if (TryGetRewardTypeByEventName(e.Name, out rewardType))
            {
                // The amount is read before MarkChestAsShown. If the order were swapped,
                // GetCurrentChestReward could return a different reward for this type.
                var chestPogressModel = _infoProvider.RoundModel.ChestProgress;
                view.UpdateRewardAmount(rewardType, chestPogressModel.GetCurrentChestReward(rewardType).Amount);
                chestPogressModel.MarkChestAsShown(rewardType);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }

        /// <summary>
        /// Maps four event names to reward types. Any other name returns false and leaves
        /// rewardType as Undefined, so TryHandle reports Unhandled.
        /// </summary>
        private static bool TryGetRewardTypeByEventName(string eventName, out RewardType rewardType)
        {
            rewardType = RewardType.Undefined;
            switch (eventName)
            {
                case "coinFromChestFlyEnded":
                    rewardType = RewardType.Coins;
                    break;
                case "creditFromChestFlyEnded":
                    rewardType = RewardType.Credits;
                    break;
                case "powerupFromChestFlyEnded":
                    rewardType = RewardType.Powerups;
                    break;
                case "collectionItemFromChestFlyEnded":
                    rewardType = RewardType.Collection;
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
