/*
 * Wraps the chef garden endpoints of IChefApi. Each public method builds a network execution
 * strategy that decides which failures show a popup, are ignored or trigger a follow-up request.
 * It then sends the request for the current ChefSession id, converts the response DTO into garden
 * models and raises a matching event. Responses also feed shared state: garden status and watering
 * are written into ChefSession, the status is mirrored into the featured-docks badge repository,
 * and status and tutorial changes go out through ChefEventAggregator. GetGardenAsync caches the
 * seed list that later conversions use, and every other public method is serialized through one
 * single-slot semaphore.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ApiCommunication.Exceptions;
using BB;
using BB.Controllers;
using BB.Execution;
using BB.Features.Chef;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure.Communication.Converters;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto.Garden;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.UnavailablePopup;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Utils;
using Core;
using Core.Settings;

namespace BB.Features.Chef.Infrastructure.Communication
{
    internal class ChefGardenService : IChefGardenService
    {
        /// <summary>
        /// Invoked anew for every request, so each method configures its own builder chain.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IChefApi _chefApi;
        private readonly ChefSession _chefSession;
        private readonly IChefGardenModelConverter _gardenModelConverter;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IShowGardenUnavailablePopupCommand _showGardenUnavailablePopupCommand;
        private readonly ChefSettings _settings;
        private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
        private readonly IChefBaseResponseHandler _baseResponseHandler;

        /// <summary>
        /// A count of 1 makes this a mutex over the garden operations. SemaphoreSlim is not
        /// reentrant, so code that already holds it must call the private helpers, never the public
        /// locking methods, or it would wait on itself.
        /// </summary>
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Seed list from the last successful GetGardenAsync, handed to the converters that build
        /// spot and watering models. It stays null until that call has completed once.
        /// </summary>
        private IReadOnlyList<ChefGardenSeed> _seeds;

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when nothing is subscribed.
        /// </summary>
        public event Action<ChefGardenWateringResult> Watered = delegate {};
        public event Action WateringFailed = delegate {};
        public event Action<ChefGardenWatering> WateringStateChanged = delegate {};

        public event Action<ChefGardenPlantedSpot> SeedPlanted = delegate {};
        public event Action<ChefGardenPlantedSpot[]> SeedsPlanted = delegate {};
        public event Action SeedPlantingFailed = delegate {};

        public event Action<ChefGardenEmptySpot> SeedRemoved = delegate {};

        public event Action<ChefGardenEmptySpot> IngredientCollected = delegate {};
        public event Action<IEnumerable<ChefGardenSpot>> AllIngredientsCollected = delegate {};

        public ChefGardenService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IChefApi chefApi,
            ChefSession chefSession,
            IChefGardenModelConverter gardenModelConverter,
            ChefEventAggregator eventAggregator,
            IShowGardenUnavailablePopupCommand showGardenUnavailablePopupCommand,
            ChefSettings settings,
            IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository,
            IChefBaseResponseHandler baseResponseHandler)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _chefApi = chefApi;
            _chefSession = chefSession;
            _gardenModelConverter = gardenModelConverter;
            _eventAggregator = eventAggregator;
            _showGardenUnavailablePopupCommand = showGardenUnavailablePopupCommand;
            _settings = settings;
            _featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
            _baseResponseHandler = baseResponseHandler;
        }

        public async Task<IOperationResult<ChefGarden>> GetGardenAsync(ControllerBase controller, IViewContext viewContext, CancellationToken token)
        {
            // When the feature setting is off, the unavailable popup is shown and an empty result
            // is returned without contacting the server.
            if (!_settings.ChefGardenEnabled)
            {
                await _showGardenUnavailablePopupCommand.ExecuteAsync(viewContext, token);
                return new OperationResult<ChefGarden>();
            }

            // Here a recoverable failure shows the unavailable popup instead of a generic error
            // popup. Unlike the other methods, this one takes no semaphore.
            var executionStrategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ExecuteIfRecoverableException(Errors.ChefGetGardenError,
                    (AppException _) => _showGardenUnavailablePopupCommand.ExecuteAsync(viewContext, token))
                .Build<ChefGetGardenResponseDto>();

            var result = await _baseResponseHandler.HandleResponseAsync<ChefGetGardenResponseDto>(controller, executionStrategy.ExecuteAsync(() =>
                _chefApi.GetGardenAsync(_chefSession.Id), token));
            // IsCancelled is !IsCompleted, so any answer that did not complete returns early.
            if (result.IsCancelled) { return new OperationResult<ChefGarden>(); }

            var dto = result.Result;
            var garden = _gardenModelConverter.Convert(dto);

            // Replaced on every successful load and reused by the later watering, planting and
            // collecting conversions.
            _seeds = garden.Botany.Seeds;

            // The status is published only if it differs from the session copy, while the tutorial
            // state is raised every time.
            UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);
            UpdateGardenTutorialState(dto.tutorialState);

            return new OperationResult<ChefGarden>(garden);
        }

        public async Task UpdateGardenWateringStateAsync(ControllerBase controller, CancellationToken token)
        {
            // The token is checked again after the lock is acquired, because cancellation may
            // arrive while the call is queued behind another garden operation.
            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                await UpdateGardenWateringStateInternalAsync(controller, token);
            }
        }

        public async Task WaterAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            // Built before the lock is taken. Code 410 is ignored, and code 55273 triggers a
            // watering-state refresh instead of a popup. That refresh uses the internal helper
            // because this strategy runs while the semaphore is already held.
            var strategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410L)
                .ExecuteIf<ApiResponseException>(_ => UpdateGardenWateringStateInternalAsync(controller, token),
                    e => e.ErrorCode == 55273L)
                .ShowErrorPopupIfRecoverableException(Errors.ChefProcessGardenWateringError, viewContext, token)
                .Build<ChefProcessGardenWateringResponseDto>();

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                var result = await _baseResponseHandler.HandleResponseAsync<ChefProcessGardenWateringResponseDto>(controller, strategy.ExecuteAsync(() =>
                    _chefApi.ProcessGardenWateringAsync(_chefSession.Id), token));

                // Any result that did not complete raises WateringFailed, with no models touched.
                if (result.IsCompleted)
                {
                    var dto = result.Result;
                    // Converts the watering data, updated spots, server timestamp and cached seeds
                    // together. The session and status are updated before Watered is raised, so
                    // subscribers read the new state.
                    var wateringResult = _gardenModelConverter.Convert(dto.watering, dto.spots, dto.Timestamp, _seeds);

                    UpdateWateringModel(wateringResult.Watering);
                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);

                    Watered(wateringResult);
                }
                else
                {
                    WateringFailed();
                }
            }
        }

        public async Task PlantSeedsAsync(ControllerBase controller, IReadOnlyList<ChefGardenEmptySpot> spots, ChefGardenSeed seed, bool isViaInfoPopup, bool isSelectAll, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            // Uses the shared default policy; the number is only the reporting code given to the
            // error popup.
            var strategy = CreateNetworkExecutionStrategy<ChefPlantSeedsResponseDto>(2222, viewContext, token);

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                // Only the spot ids and the seed id are sent, and the two flags are forwarded
                // unchanged.
                var result = await _baseResponseHandler.HandleResponseAsync<ChefPlantSeedsResponseDto>(controller, strategy.ExecuteAsync(() =>
                    _chefApi.PlantSeedsAsync(_chefSession.Id, spots.SelectArray(s => s.Id), seed.Id, isViaInfoPopup, isSelectAll), token));

                if (result.IsCompleted)
                {
                    var dto = result.Result;
                    // The requested spots are passed back in with the response and the cached
                    // seeds to build the planted spots, which are raised below as one array.
                    var plantedSpots = _gardenModelConverter.Convert(dto, spots, _seeds);

                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);
                    UpdateGardenTutorialState(dto.tutorialState);

                    SeedsPlanted(plantedSpots);
                }
                else
                {
                    SeedPlantingFailed();
                }
            }
        }

        public async Task RemoveSeedAsync(ControllerBase controller, ChefGardenPlantedSpot spot, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            // Unlike watering and planting, a failure here raises no event.
            var strategy = CreateNetworkExecutionStrategy<ChefRemoveSeedResponseDto>(2224, viewContext, token);

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                var result = await _baseResponseHandler.HandleResponseAsync<ChefRemoveSeedResponseDto>(controller, strategy.ExecuteAsync(() =>
                    _chefApi.RemoveSeedAsync(_chefSession.Id, spot.Id), token));

                if (result.IsCompleted)
                {
                    var dto = result.Result;
                    // The new empty spot is built with the position of the removed one.
                    var emptySpot = _gardenModelConverter.Convert(dto, spot.Position);

                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);

                    SeedRemoved(emptySpot);
                }
            }
        }

        public async Task CollectIngredientAsync(ControllerBase controller, ChefGardenReadySpot spot, bool isCollectAllAvailable, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            var strategy = CreateNetworkExecutionStrategy<ChefCollectGardenIngredientResponseDto>(2229, viewContext, token);

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                // isCollectAllAvailable is forwarded to the server as is; locally only the one
                // spot is converted.
                var result = await _baseResponseHandler.HandleResponseAsync<ChefCollectGardenIngredientResponseDto>(controller, strategy.ExecuteAsync(() =>
                    _chefApi.CollectGardenIngredientAsync(_chefSession.Id, spot.Id, isCollectAllAvailable), token));

                if (result.IsCompleted)
                {
                    var dto = result.Result;
                    // The resulting empty spot takes the collected spot's position.
                    var emptySpot = _gardenModelConverter.Convert(dto, spot.Position);

                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);
                    UpdateGardenTutorialState(dto.tutorialState);
                    IngredientCollected(emptySpot);
                }
            }
        }

        public async Task CollectAllIngredientsAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            var strategy = CreateNetworkExecutionStrategy<ChefCollectAllGardenIngredientsResponseDto>(2232, viewContext, token);

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                var result = await _baseResponseHandler.HandleResponseAsync<ChefCollectAllGardenIngredientsResponseDto>(controller, strategy.ExecuteAsync(() =>
                    _chefApi.CollectAllGardenIngredientsAsync(_chefSession.Id), token));

                if (result.IsCompleted)
                {
                    var dto = result.Result;

                    // Status and tutorial state are updated before the event, whose spots come
                    // from the response and the cached seeds.
                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);
                    UpdateGardenTutorialState(dto.tutorialState);

                    AllIngredientsCollected(_gardenModelConverter.Convert(dto.spots, _seeds));
                }
            }
        }

        public async Task RequestAutoWateringResultAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            // Code 0 falls back to RequestOldAutoWateringResultAsync. That fallback runs inside
            // this method's lock, so it must not take the semaphore itself.
            var strategy = _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410L)
                .ExecuteIf<ApiResponseException>(_ => RequestOldAutoWateringResultAsync(controller, token),
                    e => e.ErrorCode == 0L)
                .ShowErrorPopupIfRecoverableException(Errors.ChefGetGardenAutoWateringError, viewContext, token)
                .Build<ChefGetGardenResponseDto>();

            using (await _semaphore.LockSafeAsync(token))
            {
                if (token.IsCancellationRequested) { return; }

                var result = await _baseResponseHandler.HandleResponseAsync<ChefGetGardenResponseDto>(controller,strategy.ExecuteAsync(() =>
                    _chefApi.GetAutoWateringAsync(_chefSession.Id), token));

                // As with removing and collecting, a failed request raises no event.
                if (result.IsCompleted)
                {
                    var dto = result.Result;
                    var wateringResult = _gardenModelConverter.Convert(dto.watering, dto.spots, dto.Timestamp, _seeds);

                    UpdateWateringModel(wateringResult.Watering);
                    UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);

                    Watered(wateringResult);
                }
            }
        }

#pragma warning disable CS0618
        private async Task RequestOldAutoWateringResultAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            var strategy = CreateNetworkExecutionStrategy<ChefGetGardenResponseDto>(2230, viewContext, token);
            var result = await _baseResponseHandler.HandleResponseAsync<ChefGetGardenResponseDto>(controller, strategy.ExecuteAsync(() =>
                _chefApi.GetGardenAsync(_chefSession.Id), token));

            if (result.IsCompleted)
            {
                var dto = result.Result;
                var wateringResult = _gardenModelConverter.Convert(dto.watering, dto.spots, dto.Timestamp, _seeds);

                UpdateWateringModel(wateringResult.Watering);
                UpdateGardenStatus(dto.gardenStatus, dto.Timestamp);

                Watered(wateringResult);
            }
        }
#pragma warning restore CS0618

        /// <summary>
        /// Fetches only the watering state, stores it in the session and raises
        /// WateringStateChanged. It takes no lock because its callers, the public wrapper and the
        /// WaterAsync strategy, already hold the semaphore.
        /// </summary>
        private async Task UpdateGardenWateringStateInternalAsync(ControllerBase controller, CancellationToken token)
        {
            var viewContext = controller.ViewContext;
            var strategy = CreateNetworkExecutionStrategy<ChefGetGardenWateringResponseDto>(2221, viewContext, token);
            var result = await _baseResponseHandler.HandleResponseAsync<ChefGetGardenWateringResponseDto>(controller, strategy.ExecuteAsync(() =>
                _chefApi.GetGardenWateringAsync(_chefSession.Id), token));

            if (result.IsCompleted)
            {
                var watering = _gardenModelConverter.Convert(result.Result);
                UpdateWateringModel(watering);

                WateringStateChanged(watering);
            }
        }

        /// <summary>
        /// Converts the DTO together with the response timestamp. An unchanged status does nothing,
        /// so repeated identical responses raise GardenStatusUpdated only once. On a change, the
        /// session, the badge repository and the event are updated in that order.
        /// </summary>
        private void UpdateGardenStatus(ChefGardenStatusDto gardenStatus, DateTime timestamp)
        {
            var newStatus = ChefGardenStatusModelConverter.Convert(gardenStatus, timestamp);

            if (!newStatus.Equals(_chefSession.GardenStatus))
            {
                _chefSession.GardenStatus = newStatus;
                _featuredDocksBadgeDataRepository.UpdateGardenStatus(FeaturedDocks.Models.ItemType.Chef, _chefSession.Id, _chefSession.GardenStatus);

                _eventAggregator.GardenStatusUpdated.Raise();
            }
        }

        private void UpdateWateringModel(ChefGardenWatering watering)
        {
            // Overwrites without comparing and raises nothing; each caller raises its own event.
            _chefSession.GardenWatering = watering;
        }

        private void UpdateGardenTutorialState(int newState)
        {
            // The cast is unchecked, so an int outside the enum's named values still converts and
            // is raised.
            var state = (ChefGardenTutorialState)newState;
            _eventAggregator.GardenTutorialStateUpdated.Raise(state);
        }

        /// <summary>
        /// Shared policy: connection-lost popup, 410 ignored, and other recoverable errors show the
        /// error popup tagged with the given code. GetGardenAsync, WaterAsync and
        /// RequestAutoWateringResultAsync build their own chains because they need different
        /// handlers.
        /// </summary>
        private IExecutionStrategy<TResponse> CreateNetworkExecutionStrategy<TResponse>(int reportingErrorCode, IViewContext viewContext, CancellationToken token)
        {
            return _networkExecutionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .IgnoreIf<ApiResponseException>(e => e.ErrorCode == 410L)
                .ShowErrorPopupIfRecoverableException(reportingErrorCode, viewContext, token)
                .Build<TResponse>();
        }
    }
}
