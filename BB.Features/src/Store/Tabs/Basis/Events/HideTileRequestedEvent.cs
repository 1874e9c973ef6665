/*
 * Event that carries the tile view a hide has been requested for.
 */
using BB.Controllers;
using BB.Features.Store.Tabs.Basis.Tiles;

namespace BB.Features.Store.Tabs.Basis.Events
{
    internal class HideTileRequestedEvent : IEvent
    {
        public readonly ITileView TileView;

        public HideTileRequestedEvent(ITileView tileView)
        {
            TileView = tileView;
        }
    }
}
