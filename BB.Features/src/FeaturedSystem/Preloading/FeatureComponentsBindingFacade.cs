/*
 * Preloads the components of a rendering model and only then binds them to a content view. If the
 * preload reports cancellation or the token has fired, binding is skipped and an empty
 * OperationResult is returned without touching the view.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Views;
using Core;

namespace BB.Features.FeaturedSystem.Preloading
{
    public class FeatureComponentsBindingFacade: IFeatureComponentsBindingFacade
    {
        private readonly IFeatureComponentsPreloader _featureComponentsPreloader;
        private readonly IPreloadedComponentsBinder _preloadedComponentsBinder;

        public FeatureComponentsBindingFacade(
            IFeatureComponentsPreloader featureComponentsPreloader,
            IPreloadedComponentsBinder preloadedComponentsBinder)
        {
            _featureComponentsPreloader = featureComponentsPreloader;
            _preloadedComponentsBinder = preloadedComponentsBinder;
        }

        public async Task<OperationResult<IComponentsBindingContext>> BindAsync(RenderingModel renderingModel,
            IContentView view,
            IBindingErrorHandler bindingErrorHandler,
            FeaturedViewFacadeParameters featuredViewFacadeParameters,
            CancellationToken token)
        {
            IOperationResult result =  await _featureComponentsPreloader.PreloadAsync(renderingModel.ComponentContexts, token);

            // Both checks are needed: the token can fire after the preloader already returned
            // Completed, and a preloader can report Cancelled without this token being set.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<IComponentsBindingContext>();
            }

            // Binding runs only after every component preload has finished, so the binder works
            // with preloaded content.
            return _preloadedComponentsBinder.Bind(renderingModel, view, bindingErrorHandler, featuredViewFacadeParameters);
        }
    }
}
