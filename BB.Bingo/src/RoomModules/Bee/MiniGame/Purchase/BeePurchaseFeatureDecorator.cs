/*
 * Loads the view for the mini-game's purchase feature, decorates it through the featured system
 * and returns it inside an OperationResult. A missing feature model, a view that fails to load, or
 * cancellation before decoration each end in an empty result, and only the last of these disposes
 * the view here. The controller passed in is used in three ways: its StopToken bounds decoration,
 * it is handed to the view decorator, and the close-action handler is created for it, so a custom
 * close in the view reaches that controller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.MonosyneExt.Utils;
using Core;

namespace BB.Bingo.RoomModules.Bee.MiniGame.Purchase
{
    /// <summary>
    /// Loads the featured lives-purchase view and binds its actions to the given controller, so
    /// that a custom close action reports back to it.
    /// </summary>
    internal class BeePurchaseFeatureDecorator : IBeePurchaseFeatureDecorator
    {
        /// <summary>
        /// Supplies the mini-game model whose PurchaseFeature is read again on every DecorateAsync
        /// call.
        /// </summary>
        private readonly BB.Bingo.RoomModules.Bee.Common.IBeeInfoProvider _infoProvider;
        private readonly BB.Features.FeaturedSystem.Features.Content.IFeaturedViewProvider _featuredViewProvider;
        private readonly BB.Features.FeaturedSystem.IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        /// <summary>
        /// Invoked once per DecorateAsync call with the controller, so each decorated view gets its
        /// own close handler tied to that controller.
        /// </summary>
        private readonly Func<ControllerBase, BB.Bingo.RoomModules.Bee.MiniGame.Purchase.IBeePurchasePopupCloseActionHandler> _closePurchaseFeatureActionHandlerFactory;

        public BeePurchaseFeatureDecorator(
            BB.Bingo.RoomModules.Bee.Common.IBeeInfoProvider infoProvider,
            IFeaturedViewProvider featuredViewProvider,
            IFeaturedSystemViewDecorator featuredSystemViewDecorator,
            Func<ControllerBase, IBeePurchasePopupCloseActionHandler> closePurchaseFeatureActionHandlerFactory)
        {
            _infoProvider = infoProvider;
            _featuredViewProvider = featuredViewProvider;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _closePurchaseFeatureActionHandlerFactory = closePurchaseFeatureActionHandlerFactory;
        }

        /// <summary>
        /// On success the view is not disposed here, so the caller that receives it must dispose
        /// it.
        /// </summary>
        public async Task<OperationResult<IContentView>> DecorateAsync(ControllerBase controller, CancellationToken cancellationToken)
        {
            FeatureModel livesPurchaseFeatureModel = _infoProvider.MiniGameModel.PurchaseFeature;
            // An empty OperationResult means cancelled to callers. That is how a missing feature
            // is reported.
            if (livesPurchaseFeatureModel == null)
            {
                Log.Warn("Bee purchase lives feature not found.");
                
                return new OperationResult<IContentView>();
            }
            
            // The feature's rendering model selects the view to load, and only the caller's token
            // governs this step, because the controller's token is linked in later.
            OperationResult<IContentView> viewResult = await _featuredViewProvider.GetAsync(livesPurchaseFeatureModel.RenderingModel, cancellationToken);
            if (viewResult.IsCancelled)
            {
                Log.Warn("Bee purchase lives feature view cannot be loaded.");
                
                return new OperationResult<IContentView>();
            }

            IContentView view = viewResult.Result;
            // The close-action handler is the only custom handler given to component binding.
            var componentsBinderParameters = new FeatureComponentsBinderParameters(true, null)
            {
                CustomHandlers = new IBeePurchasePopupCloseActionHandler[]
                {
                    _closePurchaseFeatureActionHandlerFactory.Invoke(controller),
                },
            };
            
            // Decoration stops if either the controller stops or the caller cancels.
            CancellationToken linkedCancellationToken = CancellationTokenSource.CreateLinkedTokenSource(
                controller.StopToken, 
                cancellationToken).Token;

            if (linkedCancellationToken.IsCancellationRequested)
            {
                // If cancelled before decoration, the loaded view is disposed here, because no
                // caller receives it to dispose.
                view.Dispose();
                return new OperationResult<IContentView>();
            }
            
            // Decoration is awaited before returning, so the caller gets a view whose components
            // are already bound. The token is not checked again after this await, so the view is
            // returned once the await completes.
            await _featuredSystemViewDecorator.DecorateContentAsync(
                view, 
                livesPurchaseFeatureModel,  
                controller, 
                linkedCancellationToken,
                componentsBinderParameters);

            return new OperationResult<IContentView>(view);
        }

        /// <summary>
        /// Logger in the Bingo category that writes the two warnings above.
        /// </summary>
        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(
            nameof(BeePurchaseFeatureDecorator),
            Logging.LogCategory.Bingo);
    }
}
