/*
 * Builds the freebie tiles of a store tab and handles a player collecting a freebie. At start, one
 * view is created per freebie tile model through the view factory, and the creation tasks run
 * together as a single all-or-dispose unit. Each created view is recorded in _viewsToModels; only
 * after every task finishes are the views subscribed to their collect click and added to the tile
 * line. A click shows a spinner and calls the collect API through a network strategy that routes
 * two API error codes to a sorry popup and a store update request. A converted response then
 * refreshes the tile timer and raises a bubbling reward event, while OnStop unsubscribes every
 * view and empties the map.
 */
using System;
using ApiCommunication.Exceptions;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Execution;
using BB.Features.Common.ExpirationObserver;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Store.Analytics;
using BB.Features.Store.Extensions.Freebies.Analytics;
using BB.Features.Store.Extensions.Freebies.Common;
using BB.Features.Store.Extensions.Freebies.Communication;
using BB.Features.Store.Extensions.Freebies.Communication.Converters;
using BB.Features.Store.Extensions.Freebies.Communication.Dtos;
using BB.Features.Store.Extensions.Freebies.Communication.Models;
using BB.Features.Store.Extensions.Freebies.Tile.Events;
using BB.Features.Store.Extensions.Freebies.Tile.Views;
using BB.Features.Store.MainPopup;
using BB.Features.Store.Tiles;
using BB.Features.Store.Tiles.Basis;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using BB.UnitOfWork;
using BB.Utils;
using BB.Controllers;
using Core;
using Monosyne;

namespace BB.Features.Store.Extensions.Freebies.Tile
{
    internal class FreebieTilesController : TilesControllerBase
    {
        /// <summary>
        /// Freebie models are picked out of the base TileModels once, in the constructor, and stay
        /// fixed for the controller's lifetime.
        /// </summary>
        private readonly FreebieTileModel[] _freebieTileModels;
        /// <summary>
        /// CreateFreebieTileAsync fills this map, OnCollectClicked reads it to find which freebie a
        /// clicked view stands for, and OnStop or a cancelled start empties it.
        /// </summary>
        private readonly Dictionary<IFreebieTileView, FreebieTileModel> _viewsToModels = new Dictionary<IFreebieTileView, FreebieTileModel>();
        private readonly IErrorHandler _errorHandler;
        private readonly Func<INetworkExecutionStrategyBuilder> _networkExecutionStrategyBuilderFunc;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IFreebiesApi _freebiesApi;
        private readonly IFreebiesViewFactory _freebiesViewFactory;
        private readonly IFreebiesAnalytics _freebiesAnalytics;
        private readonly ICollectFreebieResponseConverter _collectFreebieResponseConverter;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IStoreUpdateRequestAggregator _storeUpdateRequestAggregator;
        private readonly ISilentErrorHandler _silentErrorHandler;

        public FreebieTilesController(
            Parameters parameters,
            IErrorHandler errorHandler,
            Func<INetworkExecutionStrategyBuilder> networkExecutionStrategyBuilderFunc,
            IOverlayFactory overlayFactory,
            IFreebiesApi freebiesApi,
            IFreebiesViewFactory freebiesViewFactory,
            IFreebiesAnalytics freebiesAnalytics,
            ICollectFreebieResponseConverter collectFreebieResponseConverter,
            IShowPopupCommand showPopupCommand,
            IStoreUpdateRequestAggregator storeUpdateRequestAggregator,
            ISilentErrorHandler silentErrorHandler) : base(parameters)
        {
            _errorHandler = errorHandler;
            _networkExecutionStrategyBuilderFunc = networkExecutionStrategyBuilderFunc;
            _overlayFactory = overlayFactory;
            _freebiesApi = freebiesApi;
            _freebiesViewFactory = freebiesViewFactory;
            // OfType skips tile models of any other type and keeps the original order of the
            // freebie models.
            _freebieTileModels = TileModels.OfType<FreebieTileModel>().ToArray();
            _freebiesAnalytics = freebiesAnalytics;
            _collectFreebieResponseConverter = collectFreebieResponseConverter;
            _showPopupCommand = showPopupCommand;
            _storeUpdateRequestAggregator = storeUpdateRequestAggregator;
            _silentErrorHandler = silentErrorHandler;
        }

        protected override void OnStop()
        {
            // Handlers are removed before the map is cleared, because the map's keys are the only
            // record of which views were subscribed.
            _viewsToModels.Keys.ForEach(x => x.CollectFreebieClicked -= OnCollectClicked);
            _viewsToModels.Clear();
        }

        protected override async Task StartControllerAsync(CancellationToken token)
        {
            // All creation tasks start at once; each completed one adds its view to
            // _viewsToModels.
            var freebieTasks = _freebieTileModels.SelectArray(tileModel => CreateFreebieTileAsync(tileModel, token));
            var freebieTilesResult = await BB.UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(freebieTasks, token);

            // Views already registered by completed tasks are dropped, so a cancelled start leaves
            // no subscriptions and no tile-line entries.
            if (freebieTilesResult.IsCancelled)
            {
                _viewsToModels.Clear();
                return;
            }

            // Wiring waits until every creation task has finished, so the map is complete when it
            // is enumerated.
            foreach (var freebieTile in _viewsToModels.Keys)
            {
                freebieTile.CollectFreebieClicked += OnCollectClicked;
                TilesInTileLine.Add(freebieTile);
            }
        }
        
        /// <summary>
        /// The spinner overlay and the child view context stay open until the response has been
        /// handled, including any sorry popup shown by the strategy.
        /// </summary>
        private async void OnCollectClicked(IFreebieTileView view)
        {
            _freebiesAnalytics.ReportCollectClicked(StoreTabContext.Tab);
            
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            using (var childContext = ViewContext.CreateChild())
            {
                // Error code 100734 goes to the already-collected handler and 100735 to the
                // expired handler. Other recoverable exceptions show an error popup with code
                // 100732, and a lost connection shows its own popup.
                var builder = _networkExecutionStrategyBuilderFunc()
                    .ShowConnectionLostPopupIfNoInternet(childContext, StopToken)
                    .ExecuteIf<ApiResponseException>(
                        e => OnFreebieAlreadyCollectedAsync(e, childContext),
                        e => e.ErrorCode == 100734L)
                    .ExecuteIf<ApiResponseException>(
                        e => OnFreebieExpiredAsync(e, childContext),
                        e => e.ErrorCode == 100735L)
                    .ShowErrorPopupIfRecoverableException(100732, childContext, StopToken)
                    .Build<CollectFreebieResponseDto>();

                // The Dictionary indexer throws for an unknown view; clicks only arrive from views
                // subscribed in StartControllerAsync, which are keys of this map.
                var tileModel = _viewsToModels[view];
                var result = await builder.ExecuteAsync(() => _freebiesApi.CollectFreebieAsync(tileModel.Id, tileModel.Context), StopToken);

                // When the controller stops or dies during the request, it touches no tile and
                // raises no event.
                if (result.IsCancelled || IsControllerDead)
                {
                    return;
                }

                // If conversion fails, the failure is reported with code 100736 and the tile is
                // left as it was.
                if (_collectFreebieResponseConverter.TryConvert(result.Result, out var collectFreebieModel))
                {
                    UpdateFreebieAfterCollect(tileModel, collectFreebieModel, view);
                    DispatchBubblingEvent(new CollectFreebieRewardEvent(tileModel, view, collectFreebieModel));
                }
                else
                {
                    _errorHandler.Handle(new ReportableError(
                        100736,
                        "Collect freebie response is incorrect and can't be converted.",
                        null));
                }
            }
        }

        private static void UpdateFreebieAfterCollect(
            FreebieTileModel tileModel,
            CollectFreebieBaseModel collectFreebieModel,
            IFreebieTileView view)
        {
            // Only a ShowTimerTileActionModel action is handled; any other tile action leaves the
            // model and view unchanged.
            switch (collectFreebieModel.TileAction)
            {
                case ShowTimerTileActionModel showTimerAction:
                    // The model is updated first because SetNewTimerIfPossible reads
                    // ExpirationTime from it.
                    tileModel.ExpirationTime = showTimerAction.NextCollectTime;
                    SetNewTimerIfPossible(view, tileModel);
                    break;
            }
        }

        private static void SetNewTimerIfPossible(IFreebieTileView view, FreebieTileModel model)
        {
            // Example: NextCollectTime 12:05 with Time.Now 12:00 gives a 5-minute timer; at 12:05
            // or later the difference is not positive and no timer is shown.
            var timeToWait = model.ExpirationTime - Time.Now;
            if (timeToWait > TimeSpan.Zero)
            {
                view.ShowTimerFromFreebie(timeToWait);
            }
        }

        /// <summary>
        /// Subtitle and button text are always set. Title and message are set only for codes 100734
        /// and 100735, so any other code keeps the popup's defaults.
        /// </summary>
        private static void SetupSorryPopup(ISorryPopup popup, long errorCode)
        {
            popup.SetSubTitle("Sorry!");
            popup.SetButtonText("Continue");
            switch (errorCode)
            {
                case 100734L:
                    popup.SetTitle("All Gifts Collected");
                    popup.SetMessage("You already accepted this gift!");
                    break;
                case 100735L:
                    popup.SetTitle("Not Available");
                    popup.SetMessage("This gift has expired.");
                    break;
            }
        }

        /// <summary>
        /// The factory result is returned unchanged so the transaction sees every outcome; only
        /// completed results are registered in the map.
        /// </summary>
        private async Task<OperationResult<IFreebieTileView>> CreateFreebieTileAsync(
            FreebieTileModel tileModel, CancellationToken token)
        {
            var freebieTilesResult = await _freebiesViewFactory.CreateFreebieTileViewAsync(tileModel, token);
            if (freebieTilesResult.IsCompleted)
            {
                var view = freebieTilesResult.Result;
                _viewsToModels[view] = tileModel;
            }

            return freebieTilesResult;
        }

        /// <summary>
        /// Unlike the already-collected path, the expired path sends no silent error report before
        /// the shared popup.
        /// </summary>
        private Task OnFreebieExpiredAsync(ApiResponseException e, IViewContext viewContext)
        {
            return OnFreebieAlreadyCollectedOrExpiredAsync(e, viewContext);
        }

        private Task OnFreebieAlreadyCollectedAsync(ApiResponseException e, IViewContext viewContext)
        {
            _silentErrorHandler.Handle(new ReportableError(
                100734,
                "Freebie is already collected.",
                null));
            return OnFreebieAlreadyCollectedOrExpiredAsync(e, viewContext);
        }

        /// <summary>
        /// The store update is requested only if the controller is still alive after the popup
        /// closes, since it may have stopped while the popup was open.
        /// </summary>
        private async Task OnFreebieAlreadyCollectedOrExpiredAsync(ApiResponseException e, IViewContext viewContext)
        {
            await _showPopupCommand.CreateAndShowPopupAsync<ISorryPopup, Unit>(viewContext, StopToken,
                popup => SetupSorryPopup(popup, e.ErrorCode), ShowingBehaviors.DefaultNoTapOutside);
            
            if (IsControllerAlive)
            {
                _storeUpdateRequestAggregator.RequestUpdate(StoreUpdatingReason.FreebieIsNotAvailableOrExpired);
            }
        }
    }
}
