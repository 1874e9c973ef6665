/*
 * On "doublePayoutFlyEnded", refreshes the coins and credits reward amounts on the summary view
 * from the round model. Each amount is updated only when it is above zero.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueDoublePayoutFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueDoublePayoutFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "doublePayoutFlyEnded")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                // A zero amount leaves that reward type's display untouched. For example, 120
                // coins and 0 credits updates Coins only.
                if (roundModel.DaubedAndBingoCoins > 0)
                {
                    view.UpdateRewardAmount(RewardType.Coins, roundModel.DaubedAndBingoCoins);
                }
                if (roundModel.BingoCredits > 0)
                {
                    view.UpdateRewardAmount(RewardType.Credits, roundModel.BingoCredits);
                }

                // The event counts as handled even when both amounts are zero and nothing was
                // updated.
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
