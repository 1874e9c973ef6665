/*
 * Contract for a frame view that holds a remotely loaded collection item, reports its size and
 * toggles a new label.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Common.Views
{
    internal interface ICollectionItemFrameView : ISlotCityView, IContentView
    {
        Size Size { get; }

        void AddItem(RemoteResourceNode<ICollectionItemView> item);
        void ToggleNewLabel(bool isEnabled);
    }
}
