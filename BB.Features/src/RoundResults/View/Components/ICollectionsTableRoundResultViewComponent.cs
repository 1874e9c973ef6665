/*
 * Declares a round result component for a collections table. It gives each item's target position
 * and size by id, marks won items with an amount, and takes a city level slider view.
 */
using BB.Features.Inventory.CollectionItems.Views;
using Monosyne;

namespace BB.Features.RoundResults.View.Components
{
    public interface ICollectionsTableRoundResultViewComponent : IRoundResultViewComponent
    {
        Size CollectionViewSize { get; }

        /// <summary>
        /// Follows the Try pattern, returning the slider through an out parameter together with a
        /// bool.
        /// </summary>
        bool TryGetCityLevelsSliderBarView(out ICityLevelSliderView slider);
        Vector2D GetItemTargetPosition(int id);
        Size GetItemTargetSize(int id);
        void MarkWonItem(int id, long amount);
        void SetSliderView(ICityLevelSliderView levelSliderView);
    }
}
