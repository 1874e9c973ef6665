/*
 * Asynchronously creates views for featured system tile models, given their controller and tab
 * context, and returns the list wrapped in an OperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using Core;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal interface IFeaturedSystemTileViewFactory
    {
        Task<OperationResult<IReadOnlyList<IFeaturedSystemTileView>>> CreateFeaturedSystemTilesAsync(FeaturedSystemTilesController tilesController, StoreTabContextModel storeTabContext,
            FeaturedSystemTileModel[] featuredSystemTileModels, CancellationToken token);
    }
}
