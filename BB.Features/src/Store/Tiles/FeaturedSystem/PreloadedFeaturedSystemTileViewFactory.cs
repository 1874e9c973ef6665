/*
 * Builds featured system store tiles synchronously from preloaded views and takes no cancellation
 * token. Each tile model gets its own standalone feature context and binding error handler. The
 * preloaded view command produces the scene, and an injected delegate wraps it, together with the
 * binding context, into a tile view. Tiles whose command is cancelled are dropped, and when none
 * remain the failure is reported as a tab-level error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Preloading.Commands;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Store.ErrorHandling;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs;
using BB.Features.Store.Tabs.Basis.Views;
using BB.Utils;

namespace BB.Features.Store.Tiles.FeaturedSystem
{
    internal class PreloadedFeaturedSystemTileViewFactory : IPreloadedFeaturedSystemTileViewFactory
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly Func<IContentView, IComponentsBindingContext, TileViewModel, IFeaturedSystemTileView> _featuredSystemViewFactory;
        private readonly Func<ErrorContextBase, IRenderingModelBindingErrorHandler> _bindingErrorHandlerFactory;
        private readonly ICreatePreloadedFeaturedSystemViewCommand _createPreloadedFeaturedSystemViewCommand;
        private readonly IErrorHandler _errorHandler;
        
        public PreloadedFeaturedSystemTileViewFactory(IFeaturedTriggeringSystem featuredTriggeringSystem, 
            Func<IContentView, IComponentsBindingContext, TileViewModel, IFeaturedSystemTileView> featuredSystemViewFactory,
            Func<ErrorContextBase, IRenderingModelBindingErrorHandler> bindingErrorHandlerFactory,
            ICreatePreloadedFeaturedSystemViewCommand createPreloadedFeaturedSystemViewCommand,
            IErrorHandler errorHandler)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featuredSystemViewFactory = featuredSystemViewFactory;

            _bindingErrorHandlerFactory = bindingErrorHandlerFactory;
            _createPreloadedFeaturedSystemViewCommand = createPreloadedFeaturedSystemViewCommand;
            _errorHandler = errorHandler;
        }
        
        /// <summary>
        /// Runs every model through CreateFeaturedSystemTile in order and keeps only the completed
        /// results.
        /// </summary>
        private IReadOnlyList<IFeaturedSystemTileView> CreateTileViews(FeaturedSystemTilesController tilesController, StoreTabContextModel storeTabContext, FeaturedSystemTileModel[] featuredSystemTileModels)
        {
            return featuredSystemTileModels
                .Select(t => CreateFeaturedSystemTile(tilesController, storeTabContext, t))
                .Where(op => op.IsCompleted)
                .SelectArray(op => op.Result);
        } 
        
        /// <summary>
        /// A null or empty list reports error 100702 with the tab's context and returns an empty
        /// result; for example, two models whose commands are both cancelled end here.
        /// </summary>
        public OperationResult<IReadOnlyList<IFeaturedSystemTileView>> CreateFeaturedSystemTiles(FeaturedSystemTilesController tilesController, StoreTabContextModel storeTabContext, FeaturedSystemTileModel[] featuredSystemTileModels)
        {
            var tileViewCreationResult = CreateTileViews(tilesController, storeTabContext, featuredSystemTileModels);
            if (tileViewCreationResult.IsNullOrEmpty())
            {
                _errorHandler.Handle(new ReportableError(100702, "The store cannot load any featured system tiles.", null)
                    .WithErrorContext(new TabStoreErrorContext(storeTabContext.Tab, storeTabContext.Context)));
                return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>();
            }
            return new OperationResult<IReadOnlyList<IFeaturedSystemTileView>>(tileViewCreationResult);
        }
        
        /// <summary>
        /// Only a cancelled command counts as failure here; for any other outcome its Result is
        /// wrapped as a tile.
        /// </summary>
        private OperationResult<IFeaturedSystemTileView> CreateFeaturedSystemTile(FeaturedSystemTilesController tilesController, StoreTabContextModel storeTabContext, FeaturedSystemTileModel tileModel)
        {
            var featuredSystemContext = new StandaloneContextModel
            {
                Id = tileModel.RenderingModel.Id
            };
            // The command receives this context, and the tile view later reads its BindingContext
            // to find buttons and animations.
            var standaloneFeatureContext = new StandaloneFeatureContext(tilesController, featuredSystemContext, _featuredTriggeringSystem);
            // Binding errors for this tile carry the tile id, asset description, tab and tab
            // context.
            var bindingErrorHandler = _bindingErrorHandlerFactory(new TileStoreErrorContext(tileModel.Id, tileModel.RenderingModel.AssetDescription, storeTabContext.Tab, storeTabContext.Context));
            
            var createSceneResult = _createPreloadedFeaturedSystemViewCommand.Execute(tileModel.RenderingModel, standaloneFeatureContext, bindingErrorHandler);
            if (createSceneResult.IsCancelled)
            {
                return new OperationResult<IFeaturedSystemTileView>();
            }
            
            var viewModel = CreateTileViewModel(tileModel);
            return new OperationResult<IFeaturedSystemTileView>(_featuredSystemViewFactory(createSceneResult.Result, standaloneFeatureContext.BindingContext, viewModel));
        }
        
        /// <summary>
        /// Position in the tile line becomes the view model id, or -1 when it is unset.
        /// </summary>
        private static TileViewModel CreateTileViewModel(TileModel tileModel)
        {
            return tileModel.PositionInTileLine == null ? new TileViewModel { Id = -1 } : new TileViewModel { Id = tileModel.PositionInTileLine.Value };
        }
    }
}
