/*
 * Builds a bound content view for a rendering model outside a feature controller. It loads the
 * view from the provider, binds components onto it with the caller's error handler, stores the
 * binding context on the given feature context and binds actions against that context. The caller
 * gets the load result back, so a view returned after a successful load has already been bound.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using Core;

namespace BB.Features.FeaturedSystem.Features.Commands
{
    public class CreateFeaturedSystemViewCommand : ICreateFeaturedSystemViewCommand
    {
        private readonly IFeaturedViewProvider _viewProvider;
        private readonly IComponentsBinder _binder;
        private readonly IActionsBinder _actionsBinder;

        public CreateFeaturedSystemViewCommand(IFeaturedViewProvider viewProvider, IComponentsBinder binder, IActionsBinder actionsBinder)
        {
            _viewProvider = viewProvider;
            _binder = binder;
            _actionsBinder = actionsBinder;
        }

        public async Task<OperationResult<IContentView>> ExecuteAsync(RenderingModel renderingModel, IFeatureContext featureContext, IBindingErrorHandler bindingErrorHandler, CancellationToken token)
        {
            var loadOperation = await LoadViewAsync(renderingModel, token);
            if (loadOperation.IsCompleted)
            {
                var contentView = loadOperation.Result;
                // Passes false and sets no custom handlers, unlike
                // FeatureControllerBase.DecorateAsync.
                var param = new FeatureComponentsBinderParameters(false);
                var bindContext = await _binder.BindAsync(renderingModel, contentView, bindingErrorHandler, param.ViewFacadeParameters, token);
                // Only a cancelled bind disposes the loaded view and returns a new
                // OperationResult; any other outcome goes on to assign its Result.
                if (bindContext.IsCancelled)
                {
                    contentView.Dispose();
                    return new OperationResult<IContentView>();
                }

                featureContext.BindingContext = bindContext.Result;
                _actionsBinder.BindWithFeatureContext(param, featureContext);
            }

            // A failed load is returned unchanged, and no binding is attempted.
            return loadOperation;
        }

        private Task<OperationResult<IContentView>> LoadViewAsync(RenderingModel renderingModel, CancellationToken token)
        {
            return _viewProvider.GetAsync(renderingModel, token);
        }
    }
}
