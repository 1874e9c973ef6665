/*
 * When "unlockFlyEnded" arrives on the summary screen, starts the summary run, passing the
 * fast-forward setting. It does this only if the round summary has no collection item in the
 * Collected state.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using System.Linq;


namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueUnlockFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueUnlockFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;
            if (e.Name == "unlockFlyEnded")
            {
                // Any() stops at the first Collected item found.
                var unlocked = _infoProvider.RoundModel.RoundSummary.GetCollectionItems(
                        c => c.State == FtueCollectionItemState.Collected)
                    .Any();

                // When at least one item was collected, the event stays Unhandled and the summary
                // is not run here.
                if (!unlocked)
                {
                    view.RunSummary(_infoProvider.RoundModel.RoundSummary.IsFastForwardTurnedOn);
                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
