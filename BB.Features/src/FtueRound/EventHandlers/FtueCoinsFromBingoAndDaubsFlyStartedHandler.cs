/*
 * On "coinsFromBingoFlyStarted", gives the summary view the round's combined daub and bingo coins
 * as the amount on the flying reward. The matching fly-ended handler later writes the same total
 * into the coins reward amount.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCoinsFromBingoAndDaubsFlyStartedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCoinsFromBingoAndDaubsFlyStartedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if(e.Name == "coinsFromBingoFlyStarted")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                view.SetFlyingRewardAmount(roundModel.DaubedAndBingoCoins);

                result = FtueTutorialEventHandlerResult.Handled;
                // Only a match returns true. Any other name falls through and returns false, with
                // the result Unhandled.
                return true;
            }
            return false;
        }
    }
}
