/*
 * Shared base for typed component preloaders. Subclasses name the component type they handle and
 * implement OnPreloadAsync to fill in their preload model. The public PreloadAsync runs that step
 * and reports an error through the error handler when the model is not ready and the token was not
 * cancelled. It then maps the model's IsReady to a Completed or Cancelled result.
 * PreloadResourceAsync is a helper that awaits one resource and records a message on failure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Utils;
using Core;

namespace BB.Features.FeaturedSystem.Preloading.Components
{
    public abstract class FeatureComponentPreloaderBase<TPreloadModel> : IFeatureComponentPreloader<TPreloadModel>
        where TPreloadModel : PreloadComponentModel
    {
        private readonly IErrorHandler _errorHandler;

        protected FeatureComponentPreloaderBase(
            IErrorHandler errorHandler)
        {
            _errorHandler = errorHandler;
        }

        protected abstract ComponentType SupportedType { get; }

        public async Task<IOperationResult> PreloadAsync(TPreloadModel preloadComponentModel, CancellationToken token)
        {
            await OnPreloadAsync(preloadComponentModel, token);

            // Cancellation suppresses only the error report: a cancelled, not-ready model still
            // yields Cancelled, just with nothing logged.
            if (!token.IsCancellationRequested && !preloadComponentModel.IsReady)
            {
                HandleErrors(preloadComponentModel);
            }

            return preloadComponentModel.IsReady ? OperationResult.Completed : OperationResult.Cancelled;
        }

        /// <summary>
        /// Matching is by the model's Type value, not by its runtime class.
        /// </summary>
        public bool HasPreloadingActionsFor(PreloadComponentModel preloadComponentModel)
        {
            return preloadComponentModel.Type == SupportedType;
        }

        public Task<IOperationResult> PreloadAsync(PreloadComponentModel preloadComponentModel, CancellationToken token)
        {
            // The cast requires the factory to have produced TPreloadModel for this component
            // type; a model of matching Type but another class throws InvalidCastException.
            return PreloadAsync((TPreloadModel) preloadComponentModel, token);
        }

        protected abstract Task OnPreloadAsync(TPreloadModel preloadComponentModel, CancellationToken token);

        /// <summary>
        /// It takes a factory rather than a task, so the preload starts inside this helper.
        /// </summary>
        protected static async Task<OperationResult<bool>> PreloadResourceAsync(
            Func<Task<OperationResult<bool>>> preloadTaskFactory,
            PreloadErrorsAggregator errorsAggregator,
            string errorMessage,
            CancellationToken token)
        {
            OperationResult<bool> preloadingResult = await preloadTaskFactory();
            // If the token was cancelled during the await, the command's result is discarded and a
            // new empty result is returned without recording an error.
            if (token.IsCancellationRequested)
            {
                return new OperationResult<bool>();
            }

            if (!preloadingResult.IsCompletedAndResultTrue())
            {
                errorsAggregator.AddError(errorMessage);
            }

            return preloadingResult;
        }

        protected void HandleErrors(PreloadComponentModel preloadComponentModel)
        {
            // The report names the component type and component id, and attaches the whole preload
            // model as error context.
            _errorHandler.Handle(
                new ReportableError(Errors.FeaturedSystemPreloadResourceError,
                        $"Can not preload component of type: {preloadComponentModel.Type} with id: {preloadComponentModel.Component.ComponentId}.")
                    .WithErrorContext(new PreloadComponentErrorContext(preloadComponentModel)));
        }
    }
}
