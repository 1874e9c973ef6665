/*
 * When a collection item finishes flying from a card or a chest, calls Collect on the first
 * round-summary item in the CollectingStarted state and refreshes the collected-items progress on
 * the summary view. FtueCollectionItemFlyStartedHandler puts an item into CollectingStarted
 * through StartCollecting when its flight begins.
 */
using System.Linq;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Utils;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCollectionItemFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCollectionItemFlyEndedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name.In(
                "collectionItemFromCardFlyEnded",
                "collectionItemFromChestFlyEnded"))
            {
                FtueRoundSummary roundSummary = _infoProvider.RoundModel.RoundSummary;
                // Only the first CollectingStarted item is completed. If none is in flight,
                // nothing changes and false is returned.
                FtueCollectionItem itemInFly = roundSummary.GetCollectionItems(
                    e => e.State == FtueCollectionItemState.CollectingStarted).FirstOrDefault();

                if (itemInFly != null)
                {
                    itemInFly.Collect();

                    // The items are counted after Collect has been called on this one, and the
                    // view receives that Collected count as the progress value.
                    int collectedItemsCount = roundSummary.GetCollectionItems(
                        e => e.State == FtueCollectionItemState.Collected).Count();
                    view.UpdateCollectionItemsProgress(collectedItemsCount);

                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }
            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
