/*
 * Builds a TilesControllerBase for a sticky tile under a parent controller from the tab context
 * and tile model, and also receives the tab's tile view list.
 */
using System.Collections.Generic;
using System.Threading;
using BB.Controllers;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Tiles;

namespace BB.Features.Store.Tiles.StickyTiles
{
    internal interface ICreateStickyTileControllerCommand
    {
        TilesControllerBase Execute(ControllerBase parentController, StoreTabContextModel storeTabContext,
            TileModel stickyTileModel, List<ITileView> tileViews, CancellationToken token);
    }
}
