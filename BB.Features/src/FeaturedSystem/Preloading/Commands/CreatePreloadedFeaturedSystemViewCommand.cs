/*
 * Builds a featured view from already preloaded assets and wires it up. Execute first creates the
 * view through the preloaded-view command, then binds the rendering model's components to it. It
 * stores the resulting binding context on the feature context and finally binds actions with the
 * same parameters object whose view facade parameters the component binder received. Each step
 * runs only if the previous one succeeded.
 */
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Preloading.Commands
{
    public class CreatePreloadedFeaturedSystemViewCommand : ICreatePreloadedFeaturedSystemViewCommand
    {
        private readonly ICreatePreloadedFeaturedViewCommand _createPreloadedFeaturedViewCommand;
        private readonly IPreloadedComponentsBinder _preloadedComponentsBinder;
        private readonly IActionsBinder _actionsBinder;

        public CreatePreloadedFeaturedSystemViewCommand(
            ICreatePreloadedFeaturedViewCommand createPreloadedFeaturedViewCommand,
            IPreloadedComponentsBinder preloadedComponentsBinder,
            IActionsBinder actionsBinder)
        {
            _createPreloadedFeaturedViewCommand = createPreloadedFeaturedViewCommand;
            _preloadedComponentsBinder = preloadedComponentsBinder;
            _actionsBinder = actionsBinder;
        }

        public Core.OperationResult<BB.Assets.IContentView> Execute(RenderingModel renderingModel,
            IFeatureContext featureContext, IBindingErrorHandler bindingErrorHandler)
        {
            Core.OperationResult<BB.Assets.IContentView> createViewResult = CreateView(renderingModel);
            // A view creation that did not complete is returned unchanged, and no binding is
            // attempted.
            if (!createViewResult.IsCompleted) return createViewResult;

            BB.Assets.IContentView view = createViewResult.Result;
            // One parameters instance is shared: its ViewFacadeParameters go to the component
            // binder, and the whole object goes to the actions binder afterwards.
            var parameters = new FeatureComponentsBinderParameters();
            Core.OperationResult<IComponentsBindingContext> bindResult = _preloadedComponentsBinder.Bind(
                renderingModel,
                view,
                bindingErrorHandler,
                parameters.ViewFacadeParameters);

            // If binding is cancelled, the created view is disposed and a new empty result is
            // returned in place of the creation result.
            if (bindResult.IsCancelled)
            {
                view.Dispose();
                return new Core.OperationResult<BB.Assets.IContentView>();
            }

            // The binding context is set before actions are bound, because the actions binder
            // receives this feature context.
            featureContext.BindingContext = bindResult.Result;

            _actionsBinder.BindWithFeatureContext(parameters, featureContext);

            // On success the original creation result is returned, now holding the bound view.
            return createViewResult;
        }

        private Core.OperationResult<BB.Assets.IContentView> CreateView(RenderingModel renderingModel)
        {
            return _createPreloadedFeaturedViewCommand.Execute(renderingModel);
        }
    }
}
