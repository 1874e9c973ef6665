/*
 * On "creditFromBingoFlyStarted", gives the summary view the round's bingo credits as the amount
 * on the flying reward. The matching fly-ended handler later writes the same value into the
 * credits reward amount.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCreditFromBingoFlyStartedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCreditFromBingoFlyStartedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "creditFromBingoFlyStarted")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                view.SetFlyingRewardAmount(roundModel.BingoCredits);

                result = FtueTutorialEventHandlerResult.Handled;
                // Only a match returns true. Any other name returns false, with the result
                // Unhandled.
                return true;
            }
            return false;
        }
    }
}
