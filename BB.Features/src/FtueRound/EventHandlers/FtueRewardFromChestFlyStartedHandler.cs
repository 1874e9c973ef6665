/*
 * On the summary screen, handles the "…FromChestFlyStarted" events. It gives the view the amount
 * of the current chest reward of the matching type, to display while the reward flies. Unlike the
 * fly-ended handler, it does not mark anything as shown.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueRewardFromChestFlyStartedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueRewardFromChestFlyStartedHandler(IFtueRoundInfoProvider infoProvider)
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
                // The amount comes from the same GetCurrentChestReward lookup that the fly-ended
                // handler uses later, so both read the same chest reward until it is marked shown.
                view.SetFlyingRewardAmount(_infoProvider.RoundModel.ChestProgress.GetCurrentChestReward(rewardType).Amount);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }

        /// <summary>
        /// Only coins, credits and powerups are mapped. A collection-item fly-start event falls to
        /// the default case and stays Unhandled here.
        /// </summary>
        private static bool TryGetRewardTypeByEventName(string eventName, out RewardType rewardType)
        {
            rewardType = RewardType.Undefined;
            switch (eventName)
            {
                case "coinFromChestFlyStarted":
                    rewardType = RewardType.Coins;
                    break;
                case "creditFromChestFlyStarted":
                    rewardType = RewardType.Credits;
                    break;
                case "powerupFromChestFlyStarted":
                    rewardType = RewardType.Powerups;
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
