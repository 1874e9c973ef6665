/*
 * Builds a standalone featured-system view for one feature model. CreateAsync wraps the model in a
 * FeatureErrorContext and turns that into a binding error handler through the injected factory. It
 * also creates a StandaloneFeatureContext that ties the controller and model to the triggering
 * system. The create-view command then renders the model's RenderingModel with that context and
 * handler, and its result is exposed as an IContentView.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.FeaturedSystem.Features.Commands;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem
{
    public class FeatureSystemViewFactory : IFeatureSystemViewFactory
    {
        private readonly Func<FeatureErrorContext, IFeatureBindingErrorHandler> _featureBindingErrorHandlerFactory;
        private readonly ICreateFeaturedSystemViewCommand _createFeaturedSystemViewCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;

        public FeatureSystemViewFactory(
            Func<FeatureErrorContext, IFeatureBindingErrorHandler> featureBindingErrorHandlerFactory,
            ICreateFeaturedSystemViewCommand createFeaturedSystemViewCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem)
        {
            _featureBindingErrorHandlerFactory = featureBindingErrorHandlerFactory;
            _createFeaturedSystemViewCommand = createFeaturedSystemViewCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
        }
        
        public Task<IOperationResult<IContentView>> CreateAsync(ControllerBase controller,
            FeatureModel featureModel,
            CancellationToken cancellationToken)
        {
            var errorContext = new FeatureErrorContext(featureModel);
            
            // A new handler is made for each call, so binding errors are tagged with this
            // feature's id and name.
            var handlerBinding = _featureBindingErrorHandlerFactory(errorContext);
            var context = new StandaloneFeatureContext(controller, featureModel, _featuredTriggeringSystem);

            // The cancellation token goes straight to the command; no result is checked here.
            return _createFeaturedSystemViewCommand.ExecuteAsync(featureModel.RenderingModel, context, handlerBinding, cancellationToken)
                .AsInterfaceAsync<IContentView>();
        }
    }
}
