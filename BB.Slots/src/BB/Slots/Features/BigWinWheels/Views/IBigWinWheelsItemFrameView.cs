/*
 * Contract for the item frame shown in big win wheels. It extends the collection game frame
 * contract with a show call that runs either animated or immediate.
 */
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Slots.Common.Views;
using BB.Slots.Features.Common;
using BB.Slots.Features.Common.Views;
using BB.Slots.Features.PickGames.MiniGame.CollectionGame.Views;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.BigWinWheels.Views
{
    internal interface IBigWinWheelsItemFrameView : ICollectionGameItemFrameView
    {
        void Show(bool isAnimated);
    }
}
