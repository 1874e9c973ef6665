/*
 * Runs the featured system tiles of a store tab. It keeps only the featured system models from the
 * base tile list, asks the tile view factory to build views for them on start, and adds the built
 * views to the tile line. It also turns completed featured system payments into a bubbling event
 * naming the tile whose purchase button was used, so handlers further up can react to the purchase
 * on that tile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Utils;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal class FeaturedSystemTilesController : TilesControllerBase
    {
        private readonly IFeaturedSystemTileViewFactory _tileViewFactory;
        
        private readonly FeaturedSystemTileModel[] _featuredSystemTileModels;
        private IReadOnlyList<IFeaturedSystemTileView> _tileViews;
        
        public FeaturedSystemTilesController(TilesControllerBase.Parameters parameters, IFeaturedSystemTileViewFactory tileViewFactory)
            : base(parameters)
        {
            _tileViewFactory = tileViewFactory;
            // Keeps only featured system models, in their original order, for the controller's
            // lifetime.
            _featuredSystemTileModels = TileModels
                .Where(tile => tile is FeaturedSystemTileModel)
                .Cast<FeaturedSystemTileModel>()
                .ToArray();
        }

        protected override bool HandleEvent(IEvent e)
        {
            // Only completed payments are mapped to a tile; every event, matched or not, still
            // goes to the base handler.
            if (e is FeaturedSystemPaymentEvent eventModel && eventModel.IsPaymentCompleted)
            {
                var currentProduct = eventModel.Ticket.Product.ProductContext;
                // Maps the purchased product's context to a purchase button component id; products
                // without one are ignored.
                var isFeatureComponentIdExist =
                    Payments.FeaturedSystemValuesHolder.TryGetFeatureComponentId(currentProduct,
                        out var currentPurchaseComponentId);
                if (isFeatureComponentIdExist)
                {
                    // First throws if no tile view holds a button with that id.
                    var currentTile =
                        _tileViews.First(tile =>
                            tile.ContainsPurchaseButtonWithId(currentPurchaseComponentId));
                    DispatchBubblingEvent(new PurchaseCompletedOnTileEvent()
                        {TileView = currentTile, PurchaseComponentId = currentPurchaseComponentId});
                }
            }
            
            return base.HandleEvent(e);
        }
        
        protected override async Task StartControllerAsync(CancellationToken token)
        {
            // Passes itself so that each tile's feature context is tied to this controller.
            var tileViewCreationResult =
                await _tileViewFactory.CreateFeaturedSystemTilesAsync(this, StoreTabContext, _featuredSystemTileModels, token);
            // A cancelled start adds nothing to the tile line.
            if (tileViewCreationResult.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }
            
            var createdTileViews = tileViewCreationResult.Result;
            foreach (var tileView in createdTileViews)
            {
                TilesInTileLine.Add(tileView);
            }
            // Kept so HandleEvent can match payment events to tiles.
            _tileViews = createdTileViews;
        }
    }
}
