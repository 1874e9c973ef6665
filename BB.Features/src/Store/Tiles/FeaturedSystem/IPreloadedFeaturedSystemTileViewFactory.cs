/*
 * Synchronous counterpart of IFeaturedSystemTileViewFactory: same controller, tab context and tile
 * models, no cancellation token, and the view list wrapped in an OperationResult.
 */
using System.Collections.Generic;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using Core;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal interface IPreloadedFeaturedSystemTileViewFactory
    {
        OperationResult<IReadOnlyList<IFeaturedSystemTileView>> CreateFeaturedSystemTiles(FeaturedSystemTilesController tilesController, StoreTabContextModel storeTabContext,
            FeaturedSystemTileModel[] featuredSystemTileModels);
    }
}
