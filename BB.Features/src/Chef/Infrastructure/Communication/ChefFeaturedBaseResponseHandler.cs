/*
 * Looks in a response for server-sent features whose trigger is the chef close event, before
 * falling back to the usual maintenance and closed checks. Both public methods await the response
 * and convert each feature DTO through the factory. If any converted feature has that trigger,
 * they run the triggering system on those features with the controller, dispatch the closed event,
 * and return an empty or cancelled result. Otherwise the same response task is handed to the base
 * handler, which awaits it again and applies its own checks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using Core;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefFeaturedBaseResponseHandler<T> : IChefFeaturedBaseResponseHandler<T> where T : ChefFeaturedStatusResponseDtoBase
    {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IFeatureFactory _featureFactory;
        private readonly IChefBaseResponseHandler _baseResponseHandler;
        
        public ChefFeaturedBaseResponseHandler(IFeaturedTriggeringSystem featuredTriggeringSystem, IFeatureFactory featureFactory, IChefBaseResponseHandler baseResponseHandler)
        {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _featureFactory = featureFactory;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task<OperationResult<T>> HandleResponseAsync(ControllerBase controller, Task<OperationResult<T>> responseTask)
        {
            OperationResult<T> operation = await responseTask;
            if (operation.IsCompleted && !controller.StopToken.IsCancellationRequested)
            {
                T response = operation.Result;
                FeatureModel[] featureStructs = GetChefClosedServerFeature(response.features);
                if (featureStructs.Any())
                {
                    // The triggering task is awaited before the closed event is dispatched, so the
                    // feature flow completes first.
                    await _featuredTriggeringSystem.TriggerAsync(featureStructs, controller, null);

                    controller.DispatchBubblingEvent(ChefIsClosedEvent.Default);

                    return new OperationResult<T>();
                }
            }

            // Awaiting an already completed task again yields the same result. Not-completed or
            // stopped operations also reach this line, and the base handler then returns its own
            // empty result.
            return await _baseResponseHandler.HandleResponseAsync(controller, responseTask);
        }

        public async Task<IOperationResult> HandleAsOperationAsync(ControllerBase controller, Task<OperationResult<T>> responseTask)
        {
            OperationResult<T> operation = await responseTask;
            if (operation.IsCompleted && !controller.StopToken.IsCancellationRequested)
            {
                T response = operation.Result;
                FeatureModel[] featureStructs = GetChefClosedServerFeature(response.features);
                if (featureStructs.Any())
                {
                    await _featuredTriggeringSystem.TriggerAsync(featureStructs, controller, null);

                    controller.DispatchBubblingEvent(ChefIsClosedEvent.Default);

                    return OperationResult.Cancelled;
                }
            }

            return await _baseResponseHandler.HandleAsOperationAsync(controller, responseTask);
        }

        /// <summary>
        /// Every feature is created through the factory before filtering, so the factory runs even
        /// for features that are dropped. Null or empty input yields an empty array, which makes
        /// the callers fall through to the base handler.
        /// </summary>
        private FeatureModel[] GetChefClosedServerFeature(FeatureDto[] features)
        {
            if (features != null && features.Any())
                return features
                    .Select(_featureFactory.Create)
                    .Where(x => x.Trigger == EventTrigger.ChefClose)
                    .ToArray();

            return Array.Empty<FeatureModel>();
        }
    }
}
