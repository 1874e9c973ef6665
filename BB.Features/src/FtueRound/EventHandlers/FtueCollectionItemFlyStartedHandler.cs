/*
 * When a collection item starts flying from a chest or from a won card, works out the item's id.
 * It then calls StartCollecting on the matching round-summary item and shows that item's type on
 * the summary view. The chest path takes the id from the current chest's Collection reward. The
 * card path takes the first won-card item and calls Collect on it in the round model.
 */
using System.Linq;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.Models.Rewards;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueCollectionItemFlyStartedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;

        public FtueCollectionItemFlyStartedHandler(IFtueRoundInfoProvider infoProvider)
        {
            _infoProvider = infoProvider;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            // itemId stays null for any other event name, or when there is no won-card item, and
            // the handler then reports Unhandled.
            int? itemId = null;
            FtueRoundModel roundModel = _infoProvider.RoundModel;
            switch (e.Name)
            {
                case "collectionItemFromChestFlyStarted":
                    itemId = roundModel.ChestProgress.GetCurrentChestReward(RewardType.Collection).ItemId;
                    break;

                case "collectionItemFromCardFlyStarted":
                    FtueRoundCollectionItem wonCardItem = roundModel.GetWonCardCollectionItems().FirstOrDefault();
                    if (wonCardItem != null)
                    {
                        wonCardItem.Collect();
                        itemId = wonCardItem.Id;
                    }
                    break;
            }

            // The id must also be a key in the summary's CollectionItems. For an unknown id the
            // result is Unhandled, even though the won-card item has already been collected above.
            if (itemId != null && roundModel.RoundSummary.CollectionItems.TryGetValue(
                    itemId.Value, out FtueCollectionItem item))
            {
                item.StartCollecting();
                view.UpdateCollectionItemType(item.Id);

                result = FtueTutorialEventHandlerResult.Handled;
            }
            else
            {
                // result has no initial value in this method, so the else branch is needed to
                // assign the out parameter on every path.
                result = FtueTutorialEventHandlerResult.Unhandled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }
}
