/*
 * Fills the postcard popup's collection section once, in OnInitialize. The collected and total
 * counts are always set. After that the popup gets either the bonus tier label, or a card or
 * puzzle tier followed by the tier text. Start, stop and dispose do nothing.
 */
using BB.Controllers;
using BB.Features.Postcard.Views;

namespace BB.Features.Postcard.Collections
{
    internal class PostcardCollectionsController : ControllerBase
    {
        private readonly PostcardCollectionsParameters _parameters;

        public PostcardCollectionsController(PostcardCollectionsParameters parameters)
        {
            _parameters = parameters;
        }

        protected override void OnInitialize()
        {
            IPostcardPopup popup = _parameters.Popup;
            var collectionProgress = _parameters.Tier.GetCollectionProgress();
            popup.SetCollected(collectionProgress.CollectedCount, collectionProgress.TotalCount);
            
            if (_parameters.IsBonus)
            {
                popup.SetBonusCollectionTier(_parameters.Tier.Name, _parameters.HasOneTier);
                // Bonus cities return here, so they get neither a card or puzzle tier nor
                // SetCollectionTierText.
                return;
            }

            // A collection type other than Card or Puzzle sets no tier here but still falls
            // through to the tier text.
            switch (_parameters.CollectionType)
            {
                case City.Models.CollectionType.Card:
                    popup.SetCollectionCardTier(_parameters.Tier.Number, _parameters.HasOneTier);
                    break;
                case City.Models.CollectionType.Puzzle:
                    popup.SetCollectionPuzzleTier(_parameters.Tier.Number, _parameters.HasOneTier);
                    break;
            }
            
            popup.SetCollectionTierText(_parameters.Tier.Name, _parameters.HasOneTier);
        }

        protected override void OnStart()
        {
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
