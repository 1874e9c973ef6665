/*
 * Builds featured system store tiles asynchronously, one tile model at a time. For each model it
 * runs the create-view command on the rendering model and wraps the created scene in a tile view
 * through an injected factory delegate. Each tile gets its own standalone feature context and
 * binding error handler, and its view is given the binding context from that feature context.
 * Tiles that fail are dropped, cancellation disposes every tile made so far, and a run that yields
 * no tiles is reported to the error handler as a tab-level error.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Store.ErrorHandling;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Views;
using BB.MonosyneExt;
using BB.Utils;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal class FeaturedSystemTileViewFactory : IFeaturedSystemTileViewFactory
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Func<IContentView, IComponentsBindingContext, TileViewModel, IFeaturedSystemTileView> _featuredSystemViewFactory;
        private readonly Func<ErrorContextBase, IRenderingModelBindingErrorHandler> _bindingErrorHandlerFactory;
        private readonly ICreateFeaturedSystemViewCommand _featuredSystemViewCommand;
        private readonly IErrorHandler _errorHandler;
        
        public FeaturedSystemTileViewFactory(IFeaturedTriggeringSystem featuredTriggeringSystem,
            Func<IContentView, IComponentsBindingContext, TileViewModel, IFeaturedSystemTileView> featuredSystemViewFactory,
            Func<ErrorContextBase, IRenderingModelBindingErrorHandler> bindingErrorHandlerFactory,
            ICreateFeaturedSystemViewCommand featuredSystemViewCommand,
            IErrorHandler errorHandler)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredSystemViewFactory = featuredSystemViewFactory;

            _bindingErrorHandlerFactory = bindingErrorHandlerFactory;
            _featuredSystemViewCommand = featuredSystemViewCommand;
            _errorHandler = errorHandler;
        }

        /// <summary>
        /// Cancellation returns an empty result without reporting anything. A completed run with
        /// zero tiles reports error 100702 with the tab's context and also returns an empty result:
        /// for example, three models whose commands all fail give a completed list with Count 0.
        /// </summary>
        public async Task<OperationResult<IReadOnlyList<IFeaturedSystemTileView>>> CreateFeaturedSystemTilesAsync(FeaturedSystemTilesController tilesController,
            StoreTabContextModel storeTabContext, FeaturedSystemTileModel[] featuredSystemTileModels, CancellationToken token)
        {
            var tileViewCreationResult = await CreateTileViewsAsync(tilesController, storeTabContext, featuredSystemTileModels, token);
            // The token is checked again because cancellation may be requested after the list was
            // built.
            if (tileViewCreationResult.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>();
            }
            if (tileViewCreationResult.IsCompleted && tileViewCreationResult.Result.Count == 0)
            {
                _errorHandler.Handle(new ReportableError(100702, "The store cannot load any featured system tiles.", null)
                    .WithErrorContext(new TabStoreErrorContext(storeTabContext.Tab, storeTabContext.Context)));
                return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>();
            }
            return tileViewCreationResult;
        }
        
        /// <summary>
        /// Uses the tile's position in its tile line as the view model id, or -1 when no position
        /// is set; position 3 gives Id 3.
        /// </summary>
        private static TileViewModel CreateTileViewModel(TileModel tileModel)
        {
            return tileModel.PositionInTileLine == null ? new TileViewModel { Id = -1 } : new TileViewModel { Id = tileModel.PositionInTileLine.Value };
        }
        
        /// <summary>
        /// Awaits tiles strictly in sequence, so the result list keeps the order of
        /// featuredSystemTileModels.
        /// </summary>
        private async Task<OperationResult<IReadOnlyList<IFeaturedSystemTileView>>> CreateTileViewsAsync(FeaturedSystemTilesController tilesController,
            StoreTabContextModel storeTabContext,  FeaturedSystemTileModel[] featuredSystemTileModels, CancellationToken token)
        {
            var tiles = new List<IFeaturedSystemTileView>();
            foreach (var tileModel in featuredSystemTileModels)
            {
                var tileResult = await CreateFeaturedSystemTileAsync(tilesController, storeTabContext, tileModel, token);
                // On cancellation the tile just produced and all earlier tiles are disposed, so
                // none of them outlive the cancelled call.
                if (token.IsCancellationRequested)
                {
                    tileResult.DisposeIfCompleted();
                    tiles.DisposeAll();
                    return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>();
                }

                // A tile whose creation did not complete is skipped without failing the others.
                if (tileResult.IsCompleted)
                {
                    tiles.Add(tileResult.Result);
                }
            }
            return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>(tiles);
        }
        
        /// <summary>
        /// Creates one tile: it builds a fresh context, runs the view command, and wraps the scene
        /// only if the command completed.
        /// </summary>
        private async Task<OperationResult<IFeaturedSystemTileView>> CreateFeaturedSystemTileAsync(FeaturedSystemTilesController tilesController,
            StoreTabContextModel storeTabContext, FeaturedSystemTileModel tileModel, CancellationToken token)
        {
            var featuredSystemContext = new StandaloneContextModel
            {
                Id = tileModel.RenderingModel.Id
            };
            // Ties this tile to the controller and the triggering system; the command receives
            // this context, and the tile view later reads its BindingContext.
            var standaloneFeatureContext = new StandaloneFeatureContext(tilesController, featuredSystemContext, _featuredTriggeringSystem);
            // Binding errors for this tile are reported with the tile id, asset description, tab
            // and tab context.
            var bindingErrorHandler = _bindingErrorHandlerFactory(new TileStoreErrorContext(tileModel.Id, tileModel.RenderingModel.AssetDescription, storeTabContext.Tab, storeTabContext.Context));

            var createSceneResult = await _featuredSystemViewCommand
                .ExecuteAsync(tileModel.RenderingModel, standaloneFeatureContext, bindingErrorHandler, token)
                .ThenDisposeResultIfCancelledAsync(token);

            if (createSceneResult.IsCompleted)
            {
                var viewModel = CreateTileViewModel(tileModel);
                return new OperationResult<IFeaturedSystemTileView>(_featuredSystemViewFactory(createSceneResult.Result,
                                             standaloneFeatureContext.BindingContext, viewModel));
            }
            // Any other outcome, including cancellation, gives an empty result for this tile.
            return new OperationResult<IFeaturedSystemTileView>();
        }
    }
}
