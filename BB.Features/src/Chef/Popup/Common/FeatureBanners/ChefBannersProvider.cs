/*
 * Builds Chef banner views, ready to show, from fetched feature models. Promo banners take every
 * feature fetched for the promo trigger, in fetch order. The leaderboard banner takes only the
 * first feature for its trigger, and each of its action handlers is wrapped in a leaderboard
 * decorator. Both paths go through CreateAndConfigureViewAsync. It loads the view for the
 * feature's rendering model, then decorates that view with the feature content and the custom
 * handlers. A feature whose view load fails or is cancelled is left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using BB.Assets;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class ChefBannersProvider : IChefBannersProvider
    {
        private readonly IFeaturedViewProvider _featuredViewProvider;
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IFeaturedSystemViewDecorator _featuredSystemViewDecorator;
        private readonly IChefBannerActionHandlersFactory _actionHandlersFactory;
        private readonly Func<IComponentActionHandler, ILeaderBoardBannerActionHandlerDecorator> _leaderBoardBannerActionHandlerDecoratorFactory;

        public ChefBannersProvider(
            IFeaturedViewProvider featuredViewProvider,
            IFeaturesFetcher featuresFetcher, 
            IFeaturedSystemViewDecorator featuredSystemViewDecorator, 
            IChefBannerActionHandlersFactory actionHandlersFactory,
            Func<IComponentActionHandler, ILeaderBoardBannerActionHandlerDecorator> leaderBoardBannerActionHandlerDecoratorFactory)
        {
            _featuredViewProvider = featuredViewProvider;
            _featuresFetcher = featuresFetcher;
            _featuredSystemViewDecorator = featuredSystemViewDecorator;
            _actionHandlersFactory = actionHandlersFactory;

            _leaderBoardBannerActionHandlerDecoratorFactory = leaderBoardBannerActionHandlerDecoratorFactory;
        }

        public async Task<IEnumerable<IContentView>> GetPromoBannersAsync(ControllerBase controller, CancellationToken cancellationToken)
        {
            // ToArray fixes the fetched set so the list can be sized up front. Views are built one
            // at a time, and each is awaited before the next starts.
            var features = _featuresFetcher.Fetch(PredefinedTriggeringParams.ChefPromoBanners).ToArray();
            var result = new List<IContentView>(features.Length);

            foreach (var featureModel in features)
            {
                var contentViewResult = await CreateAndConfigureViewAsync(featureModel, controller, _actionHandlersFactory.Create(controller, featureModel), cancellationToken);
                // A view that did not complete, including after cancellation, is skipped, so the
                // result can be shorter than the fetched list or empty.
                if (contentViewResult.IsCompleted)
                {
                    result.Add(contentViewResult.Result);
                }
            }

            return result;
        }

        public async Task<IContentView> GetLeaderBoardBannerAsync(ControllerBase controller, CancellationToken cancellationToken)
        {
            // Only the first leaderboard feature is used; with none, null is returned.
            var featureModel = _featuresFetcher.Fetch(PredefinedTriggeringParams.ChefLeaderBoardBanners).FirstOrDefault();
            IContentView bannerView = null;
            if (featureModel != null)
            {
                // Each handler from the factory is wrapped by the decorator factory, and the
                // ToArray cast turns the decorators back into the IComponentActionHandler array
                // that CreateAndConfigureViewAsync takes.
                var actionHandlers = _actionHandlersFactory.Create(controller, featureModel)
                    .Select(_leaderBoardBannerActionHandlerDecoratorFactory)
                    .ToArray<IComponentActionHandler>();

                var contentViewResult = await CreateAndConfigureViewAsync(featureModel, controller, actionHandlers, cancellationToken);
                if (contentViewResult.IsCompleted)
                {
                    bannerView = contentViewResult.Result;
                }
            }

            return bannerView;
        }

        private async Task<OperationResult<IContentView>> CreateAndConfigureViewAsync(FeatureModel featureModel, ControllerBase controller, IComponentActionHandler[] actionHandlers, CancellationToken cancellationToken)
        {
            var getFeaturedViewOperation = await _featuredViewProvider.GetAsync(featureModel.RenderingModel, cancellationToken);
            // Cancellation is checked after the load returns. A view that loaded anyway is
            // disposed, because the empty result returned here is not completed and callers will
            // never receive it.
            if (cancellationToken.IsCancellationRequested)
            {
                getFeaturedViewOperation.DisposeIfCompleted();
                return new OperationResult<IContentView>();
            }

            // A failed load is returned as is and is not decorated.
            if (getFeaturedViewOperation.IsCompleted)
            {
                var featuredView = getFeaturedViewOperation.Result;
                // The handlers reach the decorator through the binder parameters' CustomHandlers.
                var customParameters = new FeatureComponentsBinderParameters(true, null)
                {
                    CustomHandlers = actionHandlers
                };

                await _featuredSystemViewDecorator.DecorateContentAsync(featuredView, featureModel, controller,
                    cancellationToken, customParameters);
            }

            // The same operation result is returned, so a successful one carries the view that was
            // just decorated.
            return getFeaturedViewOperation;
        }
    }
}
