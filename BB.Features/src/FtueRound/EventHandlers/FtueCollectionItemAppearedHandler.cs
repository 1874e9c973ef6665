/*
 * On "collectionItemShown", pauses the summary and unlocks collection items, but only while no
 * item in the round summary is in the Collected state. Its priority is High.
 */
using System.Linq;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Utils;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCollectionItemAppearedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCollectionItemAppearedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.High;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "collectionItemShown")
            {
                FtueRoundModel roundModel = _infoProvider.RoundModel;
                FtueRoundSummary roundSummary = roundModel.RoundSummary;
                // Items are filtered by state into an array. An empty array is the only case that
                // pauses and unlocks.
                FtueCollectionItem[] collectedItems = roundSummary.GetCollectionItems(e => e.State == FtueCollectionItemState.Collected).ToArray();
                if (collectedItems.IsNullOrEmpty())
                {
                    view.PauseSummary();
                    view.UnlockCollectionItems();

                    // If any item is already Collected, nothing happens, the result stays
                    // Unhandled and false is returned.
                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
