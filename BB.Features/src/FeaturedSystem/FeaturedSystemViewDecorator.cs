/*
 * Binds featured-system content onto an existing content view. Each overload gets a binding error
 * handler from an error context and runs the components binder on a rendering model. When binding
 * is not cancelled, it stores the result in a StandaloneFeatureContext and passes that context to
 * the actions binder. The overloads differ in their input (a triggering query, a FeatureModel or a
 * bare RenderingModel) and in what they return.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using Core;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemViewDecorator : IFeaturedSystemViewDecorator
    {
        private readonly IFeaturesFetcher _featuresFetcher;
        private readonly IComponentsBinder _binder;
        private readonly Func<ControllerBase, IFeatureContextModel, StandaloneFeatureContext> _standaloneFeatureContextFactory; 
        private readonly Func<FeatureErrorContext, IFeatureBindingErrorHandler> _featureBindingErrorHandlerFactory;
        private readonly Func<ErrorContextBase, IRenderingModelBindingErrorHandler> _renderingModelBindingErrorHandlerFactory;
        private readonly IActionsBinder _actionsBinder;

        public FeaturedSystemViewDecorator(IFeaturesFetcher featuresFetcher,
            IComponentsBinder binder,
            Func<ControllerBase, IFeatureContextModel, StandaloneFeatureContext> standaloneFeatureContextFactory, 
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> featureBindingErrorHandlerFactory,
            Func<ErrorContextBase, IRenderingModelBindingErrorHandler> renderingModelBindingErrorHandlerFactory, 
            IActionsBinder actionsBinder)
        {
            _featuresFetcher = featuresFetcher;
            _binder = binder;
            _standaloneFeatureContextFactory = standaloneFeatureContextFactory;
            _featureBindingErrorHandlerFactory = featureBindingErrorHandlerFactory;
            _renderingModelBindingErrorHandlerFactory = renderingModelBindingErrorHandlerFactory;
            _actionsBinder = actionsBinder;
        }

        /// <summary>
        /// Uses only the first fetched feature and always binds it as an overlay. Cancellation is
        /// not reported separately here: any result that is not completed maps to
        /// DecorateOperationFailed.
        /// </summary>
        public async Task<DecorateFeatureModelResult> DecorateContentAsync(IContentView contentView,
            TriggeringParams parameters,
            ControllerBase controller,
            CancellationToken token)
        {
            var feature = _featuresFetcher.Fetch(parameters).FirstOrDefault();
            if (feature == null)
            {
                return DecorateFeatureModelResult.AsFeatureFetchFailed();
            }

            var decorateOperationResult =
                await DecorateContentAsync(contentView, feature, controller, token,
                    new FeatureComponentsBinderParameters(isOverlay: true));
            if (!decorateOperationResult.IsCompleted)
            {
                return DecorateFeatureModelResult.AsDecorateOperationFailed();
            }

            return DecorateFeatureModelResult.AsCompleted(feature);
        }

        public async Task<OperationResult<IFeatureActionResultProducer>> DecorateContentAsync(IContentView contentView, 
            FeatureModel feature, 
            ControllerBase controller,
            CancellationToken token,
            FeatureComponentsBinderParameters binderParameters)
        {
            // The handler gets this feature's error context, so failures during binding are
            // reported against it.
            var errorHandler = _featureBindingErrorHandlerFactory.Invoke(new FeatureErrorContext(feature));
            var context = _standaloneFeatureContextFactory.Invoke(controller, feature);

            var operation = await _binder.BindAsync(feature.RenderingModel, contentView, errorHandler, binderParameters.ViewFacadeParameters, token);
            // The token is checked as well, so a bind that finishes after cancellation still
            // returns the empty result.
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                return new OperationResult<IFeatureActionResultProducer>();
            }

            // Set before the actions binder runs, so the context it receives already carries the
            // binding results.
            context.BindingContext = operation.Result;

            _actionsBinder.BindWithFeatureContext(binderParameters, context);

            // The context itself is returned as the action result producer.
            return new OperationResult<IFeatureActionResultProducer>(context);
        }

        public async Task<DecorateRenderingModelResult> DecorateContentAsync(IContentView contentView,
            RenderingModel renderingModel,
            ControllerBase controller,
            CancellationToken token,
            FeatureComponentsBinderParameters binderParameters)
        {
            // With no FeatureModel, a minimal context model carries just the rendering model's id,
            // and errors are tagged as a feature structure by id and asset description.
            var contextModel = new StandaloneContextModel { Id = renderingModel.Id };
            var errorHandler = _renderingModelBindingErrorHandlerFactory.Invoke(new FeatureStructureErrorContext(renderingModel.Id, renderingModel.AssetDescription, DomainCode.FeaturedSystem));
            var context = _standaloneFeatureContextFactory.Invoke(controller, contextModel);

            var operation = await _binder.BindAsync(renderingModel, contentView, errorHandler, binderParameters.ViewFacadeParameters, token);
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                // Here cancellation is told apart: a cancelled token gives Cancelled, while an
                // operation cancelled without it gives Failed.
                return token.IsCancellationRequested
                    ? DecorateRenderingModelResult.AsDecorateOperationCancelled()
                    : DecorateRenderingModelResult.AsDecorateOperationFailed();
            }

            context.BindingContext = operation.Result;

            _actionsBinder.BindWithFeatureContext(binderParameters, context);

            // Success reports the rendering model rather than the context.
            return DecorateRenderingModelResult.AsCompleted(renderingModel);
        }

        /// <summary>
        /// Unlike the FeatureModel overload above, this creates the feature context only after a
        /// successful bind and returns the binding operation itself instead of the context.
        /// </summary>
        public async Task<OperationResult<IComponentsBindingContext>> BindContentAsync(IContentView contentView,
            FeatureModel feature,
            ControllerBase controller,
            CancellationToken token,
            FeatureComponentsBinderParameters binderParameters)
        {
            var errorHandler = _featureBindingErrorHandlerFactory.Invoke(new FeatureErrorContext(feature));

            var operation = await _binder.BindAsync(feature.RenderingModel, contentView, errorHandler, binderParameters.ViewFacadeParameters, token);
            if (operation.IsCancelled || token.IsCancellationRequested)
            {
                // Returns an empty result on cancellation, as the other FeatureModel overload
                // does.
                return new OperationResult<IComponentsBindingContext>();
            }

            var context = _standaloneFeatureContextFactory.Invoke(controller, feature);
            context.BindingContext = operation.Result;
            _actionsBinder.BindWithFeatureContext(binderParameters, context);
            // The same operation whose result was stored in the context.
            return operation;
        }
    }
}
