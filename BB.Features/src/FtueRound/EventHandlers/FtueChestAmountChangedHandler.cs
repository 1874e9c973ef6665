/*
 * Handles the summary view's "chestAmountChanged" event by showing a chest count taken from the
 * round's chest progress.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueChestAmountChangedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueChestAmountChangedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "chestAmountChanged")
            {
                int chestCount = _infoProvider.RoundModel.ChestProgress.CollectedChestsCount;
                // The view gets one less than the collected count. For example, 3 collected chests
                // shows 2, and 0 collected would pass -1.
                view.UpdateChestsCount(chestCount - 1);

                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
