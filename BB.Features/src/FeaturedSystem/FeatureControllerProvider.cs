/*
 * Builds the controller for a featured-system feature. The registered factories are tried in order
 * until one completes. If none does, a standard controller is created through the
 * create-controller command, chosen by the feature's full-screen and submit-form flags. The parent
 * controller's stop token is checked between steps. A cancelled run disposes any controller
 * already built and returns an empty result. A factory exception ends the attempt with an empty
 * result and skips the fallback.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Controller;
using BB.Features.FeaturedSystem.Features.Model;
using Core;
using System;
using System.Threading;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.FeaturedSystem
{
    internal class FeatureControllerProvider : IFeatureControllerProvider
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeatureControllerProvider));
        
        private readonly IFeatureControllerFactory[] _featureControllerFactories;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFeaturedSystemViewContext _featuredSystemViewContext;

        public FeatureControllerProvider(IFeatureControllerFactory[] featureControllerFactories, ICreateControllerCommand createControllerCommand, IFeaturedSystemViewContext featuredSystemViewContext)
        {
            _featureControllerFactories = featureControllerFactories;
            _featuredSystemViewContext = featuredSystemViewContext;
            _createControllerCommand = createControllerCommand;
        }

        public async Task<OperationResult<FeatureControllerBase>> ProvideAsync(ControllerBase parentController, FeatureModel feature, IViewContext viewContext = null) 
        {
            // When no view context is passed, the featured-system one is used. That same context
            // goes to the factories and to the fallback.
            viewContext = viewContext ?? _featuredSystemViewContext.ViewContext;

            CancellationToken token = parentController.StopToken;
            FeatureControllerBase controller = null;
            // Factories run in array order and the first completed result wins. An incomplete
            // result moves on to the next factory.
            foreach (var controllerFactory in _featureControllerFactories)
            {
                // A stop requested before a factory call returns an empty result without trying
                // the remaining factories.
                if(token.IsCancellationRequested)
                    return new OperationResult<FeatureControllerBase>();
                
                try
                {
                    var createControllerResult = await controllerFactory.CreateAsync(feature, viewContext);
                    if (createControllerResult.IsCompleted)
                    {
                        controller = createControllerResult.Result;
                        break;
                    }
                }
                catch (ControllerFactoryException exception)
                {
                    // A ControllerFactoryException is logged as a warning and any other exception
                    // as an error. In both cases the remaining factories and the fallback are
                    // skipped.
                    Log.Warn($"Error building feature controller {feature}", exception);
                    return new OperationResult<FeatureControllerBase>();
                }
                catch (Exception ex)
                {
                    Log.Error($"Can't create feature controller for feature {feature}. ", ex);
                    return new OperationResult<FeatureControllerBase>();
                }
            }
            
            // The fallback runs only when no factory produced a controller and the parent has not
            // been stopped.
            if (controller == null && !token.IsCancellationRequested)
            {
                var controllerParameters = new FeatureControllerParameters(feature, true);
                var getFeatureControllerResult = await GetFeatureControllerAsync(feature, controllerParameters, viewContext, parentController);
            
                if (getFeatureControllerResult.IsCompleted)
                {
                    controller = getFeatureControllerResult.Result;
                }
            }

            // Checked again after the awaits because the parent may stop while a controller is
            // being built. In that case the built controller is disposed instead of returned.
            if (token.IsCancellationRequested)
            {
                controller?.Dispose();
                
                return new OperationResult<FeatureControllerBase>();
            }
            
            // If the fallback did not complete, controller is still null here and is wrapped as it
            // is.
            return new OperationResult<FeatureControllerBase>(controller);
        }
        
        private async Task<OperationResult<FeatureControllerBase>> CreateControllerAsync<TController>(FeatureControllerParameters parameters, IViewContext viewContext, ControllerBase parentController) where TController : FeatureControllerBase
        {
            // Creation is cancelled by the parent's stop token. Only res.Result is carried into
            // the new result.
            var res = await _createControllerCommand.CreateControllerAsync<TController, FeatureControllerParameters>(parameters, viewContext: viewContext, cancellationToken: parentController.StopToken);
            return new OperationResult<FeatureControllerBase>(res.Result);
        }

        private Task<OperationResult<FeatureControllerBase>> GetFeatureControllerAsync(FeatureModel featureModel, FeatureControllerParameters parameters, IViewContext viewContext, ControllerBase parentController)
        {
            // Full-screen takes precedence over submit-form. A feature with neither flag gets the
            // generic controller.
            if (featureModel.FullScreen)
                return CreateControllerAsync<FullScreenFeatureController>(parameters, viewContext, parentController);
            if (featureModel.IsSubmitFormFeature)
              return CreateControllerAsync<GenericMovableFeatureController>(parameters, viewContext, parentController);
            return CreateControllerAsync<GenericFeatureController>(parameters, viewContext, parentController);
        }
    }
}
