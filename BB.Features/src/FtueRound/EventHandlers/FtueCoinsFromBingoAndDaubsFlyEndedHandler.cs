/*
 * On the "coinsFromBingoFlyEnded" summary event, shows the coins tooltip if the round summary asks
 * for it. It then sets the coins reward amount to the round's combined daub and bingo coins, the
 * same value FtueCoinsFromBingoAndDaubsFlyStartedHandler gave the flying reward.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCoinsFromBingoAndDaubsFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCoinsFromBingoAndDaubsFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "coinsFromBingoFlyEnded")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                if (roundModel.RoundSummary.NeedShowCoinsTooltip)
                {
                    // The summary model is told about the tooltip before the view shows it.
                    roundModel.RoundSummary.ShowCoinsTooltip();
                    view.ShowCoinsTooltip();
                }
                // The coins amount is set whether or not the tooltip was shown.
                view.UpdateRewardAmount(RewardType.Coins, roundModel.DaubedAndBingoCoins);

                result = FtueTutorialEventHandlerResult.Handled;
                // On a match it returns true directly. Any other name returns false with the
                // result still Unhandled.
                return true;
            }
            return false;
        }
    }
}
