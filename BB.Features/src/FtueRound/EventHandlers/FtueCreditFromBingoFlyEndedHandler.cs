/*
 * On the "creditFromBingoFlyEnded" summary event, shows the credit tooltip if the round summary
 * asks for it. It then sets the credits reward amount to the round's bingo credits, the same value
 * FtueCreditFromBingoFlyStartedHandler gave the flying reward.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCreditFromBingoFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCreditFromBingoFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "creditFromBingoFlyEnded")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                if (roundModel.RoundSummary.NeedShowCreditsTooltip)
                {
                    // The summary model is told about the tooltip before the view shows it.
                    roundModel.RoundSummary.ShowCreditTooltip();
                    view.ShowCreditTooltip();
                }
                // The credits amount is set whether or not the tooltip was shown.
                view.UpdateRewardAmount(RewardType.Credits, roundModel.BingoCredits);

                result = FtueTutorialEventHandlerResult.Handled;
                // On a match it returns true directly. Any other name returns false with the
                // result still Unhandled.
                return true;
            }
            return false;
        }
    }
}
