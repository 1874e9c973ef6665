/*
 * Names the tile view and purchase button component id of a completed featured system purchase.
 */
using BB.Controllers;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal class PurchaseCompletedOnTileEvent : IEvent
    {
        public IFeaturedSystemTileView TileView;
        public ulong PurchaseComponentId;
    }
}
