/*
 * Event carrying what is needed to play out a collect. It holds the tile's model, the tile view
 * whose button was clicked, and the converted collect result, whose TileAction says what the tile
 * does next.
 */
using BB.Controllers;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.Freebies.Tile.Views;

namespace BB.Features.Store.Extensions.Freebies.Tile.Events
{
    internal class CollectFreebieRewardEvent : IEvent
    {
        public readonly CollectFreebieBaseModel CollectFreebieModel;
        public readonly IFreebieTileView FreebieTileView;
        public readonly FreebieTileModel FreebieTileModel;

        public CollectFreebieRewardEvent(FreebieTileModel freebieTileModel, IFreebieTileView freebieTileView, CollectFreebieBaseModel collectFreebieModel)
        {
            FreebieTileView = freebieTileView;
            CollectFreebieModel = collectFreebieModel;
            FreebieTileModel = freebieTileModel;
        }
    }
}
