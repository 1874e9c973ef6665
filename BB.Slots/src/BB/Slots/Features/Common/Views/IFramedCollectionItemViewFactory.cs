/*
 * Contract for creating collection item frame views by item id and new flag. CreateShared needs
 * nothing more, while CreateCustom also takes a slot package, an object path and extra arguments
 * as a params array.
 */
using BB.Controllers;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Views;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.Common.Views
{
    internal interface IFramedCollectionItemViewFactory
    {
        TView CreateShared<TView>(int itemId, bool isNew)
            where TView : ICollectionItemFrameView;

        TView CreateCustom<TView>(int itemId, bool isNew, SlotPackages package, string objectPath, params object[] args)
            where TView : ICollectionItemFrameView;
    }
}
