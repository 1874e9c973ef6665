/*
 * Contract for the big win wheels collection view, a slot city content view that returns the scene
 * node of a collection item looked up by integer id.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots.Common.Views;
using BB.Slots.Features.Common;
using BB.Slots.Features.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.BigWinWheels.Views
{
    public interface IBigWinWheelsCollectionView : ISlotCityView, IContentView
    {
        AbstractNode GetCollectionItem(int id);
    }
}
