/*
 * Runs each coloring server call under a network execution strategy, converts the DTO reply into a
 * SaveUpDataModel and can pass the converted data on. Interactive calls use a strategy that shows
 * connection-lost and error popups in the given view context. Silent calls (closing the studio,
 * syncing a drawing) use a strategy that gets only an error code. Calls that send areas first
 * convert them to DTOs and collect the ids of auto-painted areas. Converted studio, drawing,
 * submit and close results hand their GameData to the updater through SetupContext.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Communication.Api;
using BB.Features.Coloring.Common.Communication.Dto.Root;
using BB.Features.Coloring.Common.Converters;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.SaveUpGame.Common;
using Core;

namespace BB.Features.Coloring.Common.Communication.Services
{
    internal class ColoringCommunicationService : IColoringCommunicationService
    {
        /// <summary>
        /// Invoked on every request, so each call configures its own builder for either popups or
        /// silent mode.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFactory;
        private readonly IColoringApi _coloringApi;
        private readonly IColoringConverter _coloringConverter;
        /// <summary>
        /// Receives GameData from converted results through SetupContext, but only from the calls
        /// that pass an after-convert action.
        /// </summary>
        private readonly IColoringCommunicationUpdater _coloringDataUpdater;

        public ColoringCommunicationService(
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFactory,
            IColoringApi coloringApi,
            IColoringConverter coloringConverter,
            IColoringCommunicationUpdater coloringDataUpdater)
        {
            _networkExecutionStrategyBuilderFactory = networkExecutionStrategyBuilderFactory;
            _coloringApi = coloringApi;
            _coloringConverter = coloringConverter;
            _coloringDataUpdater = coloringDataUpdater;
        }

        /// <summary>
        /// On a recoverable failure the error popup gets code 102_001. GameData reaches the updater
        /// only when the converted model has data.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringStudioDataModel>>> GetStudioDataAsync(
            int coloringId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            return CallAndConvertAsync(
                () => _coloringApi.GetStudioDataAsync(coloringId),
                _coloringConverter.ConvertToStudioDataModel,
                errorCode: 102_001,
                viewContext,
                cancellationToken,
                r => _coloringDataUpdater.SetupContext(r.GameData));
        }

        /// <summary>
        /// Silent call with code 102_008. No updater call follows it.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<FeatureModel[]>>> GetCloseStudioFeaturesAsync(
            int coloringId,
            CancellationToken cancellationToken)
        {
            return CallAndConvertSilentAsync(
                () => _coloringApi.CloseStudioAsync(coloringId),
                _coloringConverter.ConvertToCloseStudioFeaturesModel,
                errorCode: 102_008,
                cancellationToken);
        }

        /// <summary>
        /// Uses error code 102_002, the same code as SubmitDrawingAsync and
        /// ProcessCloseDrawingAsync.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringDrawingDataModel>>> GetDrawingDataAsync(
            int coloringId,
            int drawingId,
            string userId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            return CallAndConvertAsync(
                () => _coloringApi.GetDrawingDataAsync(coloringId, drawingId, userId),
                _coloringConverter.ConvertToDrawingDataModel,
                errorCode: 102_002,
                viewContext,
                cancellationToken,
                r => _coloringDataUpdater.SetupContext(r.GameData));
        }

        /// <summary>
        /// Silent call with code 102_004. Its converted result never reaches the updater.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringSyncDrawingModel>>> SyncDrawingAsync(
            int coloringId,
            int drawingId,
            ColoringDrawingAreaModel[] areas,
            CancellationToken cancellationToken)
        {
            // Conversion runs before the request lambda is built, so a converter exception
            // surfaces to the caller directly rather than inside the strategy.
            var areasDto = _coloringConverter.ConvertToAreasDto(areas);
            // Example: areas 3 (auto-painted) and 7 are both sent in areasDto, and only 3 goes in
            // autoPaintedAreaIds.
            var autoPaintedAreaIds = areas.Where(a => a.IsAutoPainted).Select(a => a.AreaId).ToArray();
            return CallAndConvertSilentAsync(
                () => _coloringApi.SyncDrawingAsync(coloringId, drawingId, areasDto, autoPaintedAreaIds),
                _coloringConverter.ConvertToSyncDrawingModel,
                errorCode: 102_004,
                cancellationToken);
        }

        /// <summary>
        /// Prepares areas the same way as SyncDrawingAsync, but runs interactively with popups and
        /// hands GameData to the updater.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringSubmitDrawingModel>>> SubmitDrawingAsync(
            int coloringId,
            int drawingId,
            ColoringDrawingAreaModel[] areas,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            var areasDto = _coloringConverter.ConvertToAreasDto(areas);
            var autoPaintedAreaIds = areas.Where(a => a.IsAutoPainted).Select(a => a.AreaId).ToArray();
            return CallAndConvertAsync(
                () => _coloringApi.SubmitDrawingAsync(coloringId, drawingId, areasDto, autoPaintedAreaIds),
                _coloringConverter.ConvertToSubmitDrawingModel,
                errorCode: 102_002,
                viewContext,
                cancellationToken,
                r => _coloringDataUpdater.SetupContext(r.GameData));
        }

        /// <summary>
        /// Same area preparation and popup handling as SubmitDrawingAsync, with the close-drawing
        /// converter.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringCloseDrawingModel>>> ProcessCloseDrawingAsync(
            int coloringId,
            int drawingId,
            ColoringDrawingAreaModel[] areas,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            var areasDto = _coloringConverter.ConvertToAreasDto(areas);
            var autoPaintedAreaIds = areas.Where(a => a.IsAutoPainted).Select(a => a.AreaId).ToArray();
            return CallAndConvertAsync(
                () => _coloringApi.ProcessCloseDrawingAsync(coloringId, drawingId, areasDto, autoPaintedAreaIds),
                _coloringConverter.ConvertToCloseDrawingModel,
                errorCode: 102_002,
                viewContext,
                cancellationToken,
                r => _coloringDataUpdater.SetupContext(r.GameData));
        }

        /// <summary>
        /// No after-convert action is given, so gallery results, like player lists, leave the
        /// updater untouched.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringPlayerGalleryModel>>> GetPlayerGalleryAsync(
            int coloringId,
            string userId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            return CallAndConvertAsync(
                () => _coloringApi.GetPlayerGalleryAsync(coloringId, userId),
                _coloringConverter.ConvertToPlayerGalleryModel,
                errorCode: 102_006,
                viewContext,
                cancellationToken);
        }

        /// <summary>
        /// Interactive call with error code 102_007.
        /// </summary>
        public Task<IOperationResult<SaveUpDataModel<ColoringGalleryUserModel[]>>> GetPlayersAsync(
            int coloringId,
            IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            return CallAndConvertAsync(
                () => _coloringApi.GetPlayersAsync(coloringId),
                _coloringConverter.ConvertToGetPlayersModel,
                errorCode: 102_007,
                viewContext,
                cancellationToken);
        }

        /// <summary>
        /// Configures the no-internet popup first and the recoverable-error popup with errorCode
        /// second. Build then fixes the strategy to TResponse. afterConvertAction defaults to null.
        /// </summary>
        private Task<IOperationResult<SaveUpDataModel<TModel>>> CallAndConvertAsync<TResponse, TModel>(
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
            int errorCode,
            IViewContext viewContext,
            CancellationToken cancellationToken,
            Action<TModel> afterConvertAction = null)
        {
            return CallStrategyAndConvertAsync(
                _networkExecutionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(viewContext, cancellationToken)
                    .ShowErrorPopupIfRecoverableException(errorCode, viewContext, cancellationToken)
                    .Build<TResponse>(),
                executeFunc,
                convertFunc,
                cancellationToken,
                afterConvertAction);
        }

        /// <summary>
        /// Takes no view context and no after-convert action, so silent results never reach the
        /// updater.
        /// </summary>
        private Task<IOperationResult<SaveUpDataModel<TModel>>> CallAndConvertSilentAsync<TResponse, TModel>(
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
            int errorCode,
            CancellationToken cancellationToken)
        {
            return CallStrategyAndConvertAsync(
                _networkExecutionStrategyBuilderFactory()
                    .ForSilentRequest(errorCode)
                    .Build<TResponse>(),
                executeFunc,
                convertFunc,
                cancellationToken);
        }

        /// <summary>
        /// Shared core used by both builders: it executes through the strategy, converts the
        /// result, then runs the optional action.
        /// </summary>
        private static async Task<IOperationResult<SaveUpDataModel<TModel>>> CallStrategyAndConvertAsync<TResponse, TModel>(
            IExecutionStrategy<TResponse> executionStrategy,
            Func<Task<TResponse>> executeFunc,
            Func<TResponse, SaveUpDataModel<TModel>> convertFunc,
            CancellationToken cancellationToken,
            Action<TModel> afterConvertAction = null)
        {
            var result = await executionStrategy.ExecuteAsync(executeFunc, cancellationToken);
            // A cancelled run returns an OperationResult built without a model and skips
            // conversion entirely.
            if (result.IsCancelled)
            {
                return new OperationResult<SaveUpDataModel<TModel>>();
            }

            // Every result that isn't cancelled is converted, with no check on result.Result here,
            // so convertFunc must handle whatever the strategy returns.
            var model = convertFunc(result.Result);
            // The action runs only when the model reports data, so an empty model never pushes
            // GameData to the updater.
            if (model.HasData)
            {
                afterConvertAction?.Invoke(model.Data);
            }

            // The model is wrapped even when HasData is false, so callers must check it
            // themselves.
            return new OperationResult<SaveUpDataModel<TModel>>(model);
        }
    }
}
