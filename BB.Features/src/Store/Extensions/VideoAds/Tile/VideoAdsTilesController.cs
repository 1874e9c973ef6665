/*
 * Shows video-ad tiles in the store tab's tile line, and only for a tab that maps to a placement.
 * On start it checks that an ad is preloaded, then fetches and validates the placement data. It
 * gives that data to every video-ads tile model and creates the tile views as one batch, then
 * subscribes to each view. _viewsToModels is the state shared by the creation, watch, update and
 * timer paths; OnStop undoes the subscriptions and clears it. A watch click keeps updates locked
 * while the ad loads and plays, then refreshes the tile behind a spinner or asks for the tile to
 * be hidden.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using Monosyne.Scene;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.VideoAds.Communication.Models;
using BB.Features.Store.Extensions.VideoAds.Tile.Views;
using BB.Features.Store.Extensions.VideoAds.Tutorial;
using BB.Features.Store.Extensions.VideoAds.Tutorial.Views;
using BB.Features.Store.Models;
using BB.Features.Store.Tabs.Basis.Events;
using BB.Features.Store.Tabs.Basis.Tiles;
using BB.Features.Store.Tiles;
using BB.Features.VideoAds;
using BB.Features.VideoAds.Analytics;
using BB.Features.VideoAds.Common;
using BB.Features.VideoAds.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using XLog;
using Monosyne.Threading;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.VideoAds.Tile
{
    internal class VideoAdsTilesController : TilesControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(VideoAdsTilesController));
        /// <summary>
        /// Every VideoAdsTileModel taken from the base TileModels; each one gets the same placement
        /// data at start.
        /// </summary>
        private readonly VideoAdsTileModel[] _videoAdsTileModels;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IShowVideoAdsTutorialCommand _showVideoAdsTutorialCommand;
        private readonly IVideoAdsFacade _videoAdsFacade;
        private readonly IVideoAdsAnalytics _videoAdsAnalytics;
        private readonly IVideoAdsViewFactory _videoAdsViewFactory;
        private readonly IStoreVideoAdsUpdateService _storeVideoAdsUpdateService;
        private readonly IVideoAdsAnalyticsContext _videoAdsAnalyticsContext;
        /// <summary>
        /// Filled by CreateTileAsync as views complete; the watch, update and timer paths look
        /// models up with the indexer, so they must only receive views created here.
        /// </summary>
        private readonly Dictionary<IVideoAdsTileView, VideoAdsTileModel> _viewsToModels = new Dictionary<IVideoAdsTileView, VideoAdsTileModel>();
        /// <summary>
        /// Null when the tab has no placement, in which case StartControllerAsync returns before
        /// creating any tiles.
        /// </summary>
        private readonly string _videoAdsPlacementName;
        private readonly IThreadEnvironment _threadEnvironment;

        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check; views subscribe in
        /// StartControllerAsync and unsubscribe in OnStop.
        /// </summary>
        private event Action VideoAdAvailable = () => { };
        private event Action VideoAdUnavailable = () => { };

        public VideoAdsTilesController(Parameters parameters,
            IOverlayFactory overlayFactory,
            IShowVideoAdsTutorialCommand showVideoAdsTutorialCommand,
            IVideoAdsFacade videoAdsFacade,
            IVideoAdsAnalytics videoAdsAnalytics,
            IVideoAdsViewFactory videoAdsViewFactory,
            IStoreVideoAdsUpdateService storeVideoAdsUpdateService,
            IVideoAdsAnalyticsContext videoAdsAnalyticsContext,
            IThreadEnvironment _threadEnvironment) : base(parameters)
        {
            _overlayFactory = overlayFactory;
            _showVideoAdsTutorialCommand = showVideoAdsTutorialCommand;
            _videoAdsFacade = videoAdsFacade;
            _videoAdsAnalytics = videoAdsAnalytics;
            _videoAdsViewFactory = videoAdsViewFactory;
            _videoAdsTileModels = TileModels.OfType<VideoAdsTileModel>().ToArray();
            _storeVideoAdsUpdateService = storeVideoAdsUpdateService;
            _videoAdsAnalyticsContext = videoAdsAnalyticsContext;
            this._threadEnvironment = _threadEnvironment;
            // Only StoreTab.Boosts yields a placement ("boost_store"); any other tab gives null.
            _videoAdsPlacementName = GetVideoAdsPlacementName(parameters.StoreTabContext.Tab);
       }

        protected override void OnStop()
        {
            // Removes exactly the subscriptions added in StartControllerAsync, so stopped views no
            // longer call back into this controller.
            _viewsToModels.Keys.ForEach(view =>
            {
                view.WatchButtonClicked -= OnWatchButtonClicked;
                view.TimerElapsed -= DisableButtonIfRequired;
                VideoAdAvailable -= view.EnableCollectButton;
                VideoAdUnavailable -= view.DisableCollectButton;
            });
            _viewsToModels.Clear();
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is TilesTableCreatedEvent)
            {
                // Once the tiles table exists the views are laid out, so the tutorial can anchor
                // to one; only the first model needing it is used.
                var tileWithVideoAdvertTutorial = _viewsToModels.Values.FirstOrDefault(m => m.NeedShowTutorial);

                if (tileWithVideoAdvertTutorial != null)
                {
                    // Reverse lookup from the chosen model back to its view.
                    var tileView = _viewsToModels.First(p => p.Value == tileWithVideoAdvertTutorial).Key;
                    // Not awaited; StopToken ties the tutorial to this controller's lifetime.
                    _showVideoAdsTutorialCommand.ExecuteAsync(
                        tileView,
                        ViewContext,
                        tileWithVideoAdvertTutorial.TileAsset,
                        _videoAdsPlacementName,
                        StopToken);
                }

                // The event is handled here and is not passed to the base handler.
                return false;
            }

            return base.HandleEvent(e);
        }

        protected override async Task StartControllerAsync(CancellationToken token)
        {
            if (_videoAdsPlacementName == null)
            {
                return;
            }

            // With preloading enabled and nothing loaded, the tile is skipped; the reason is
            // "NotPreloadedSinceLastView" when time since last show is zero or more and
            // "NotPreloadedSinceAppStart" when it is negative.
            if (!IsVideoAdPreloaded(_videoAdsPlacementName))
            {
                _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(
                    _videoAdsPlacementName, false, _videoAdsAnalyticsContext.GetTimeSinceLastShow() >= TimeSpan.Zero ? "NotPreloadedSinceLastView" : "NotPreloadedSinceAppStart");

                Log.Info($"Video is not pre-loaded for ad placement {_videoAdsPlacementName}. Video ads tile will not be shown.");
                return;
            }

            var videoAdsData = await _storeVideoAdsUpdateService.GetPlacementDataAsync(_videoAdsPlacementName);

            // Checked after the await because the controller may have stopped while the data was
            // fetched.
            if (IsControllerDead || !ValidateVideoAdsData(videoAdsData))
            {
                return;
            }

            _videoAdsTileModels.ForEach(m => m.VideoAdsData = videoAdsData);

            // Starts one CreateTileAsync per model before awaiting the combined result.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                _videoAdsTileModels.SelectArray(tileModel => CreateTileAsync(tileModel, token)), token);

            // CreateTileAsync has already put completed views into the map, so on cancellation the
            // map is cleared to drop them.
            if (result.IsCancelled)
            {
                _viewsToModels.Clear();
                return;
            }

            // Wires every created view and adds it to the tile line; OnStop removes the same
            // handlers.
            result.Result.ForEach(view =>
            {
                view.WatchButtonClicked += OnWatchButtonClicked;
                view.TimerElapsed += DisableButtonIfRequired;
                VideoAdAvailable += view.EnableCollectButton;
                VideoAdUnavailable += view.DisableCollectButton;
                TilesInTileLine.Add(view);
            });
        }

        /// <summary>
        /// Runs when a view's cooldown timer ends; the button stays as it is unless preloading is
        /// on and no ad is loaded for the placement.
        /// </summary>
        private void DisableButtonIfRequired(IVideoAdsTileView view)
        {
            if (!IsVideoAdPreloaded(_videoAdsPlacementName))
            {
                Log.Info(
                    $"Video for the ad placement {_videoAdsPlacementName} is not pre-loaded at the time of the cooldown expiration." +
                    $" The \'Watch\' button is disabled.");

                _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(_videoAdsPlacementName, false, "NotPreloadedAtCooldownExpiration");

                view.DisableCollectButton();
            }
        }

        private async void OnWatchButtonClicked(IVideoAdsTileView tileView)
        {
            _videoAdsAnalytics.ReportWatchVideoAdsClicked(_videoAdsPlacementName);

            await WatchVideoAdvertAsync(tileView);
        }

        /// <summary>
        /// Placement names are fixed per tab; a null result disables the video-ads tiles for that
        /// tab.
        /// </summary>
        private static string GetVideoAdsPlacementName(StoreTab tab)
        {
            switch (tab)
            {
                case StoreTab.Boosts:
                    return "boost_store";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Records the view in the map before returning it, which the cancellation path in
        /// StartControllerAsync relies on.
        /// </summary>
        private async Task<OperationResult<IVideoAdsTileView>> CreateTileAsync(VideoAdsTileModel tileModel, CancellationToken token)
        {
            var result = await _videoAdsViewFactory.CreateStoreTileViewAsync(tileModel, token);

            if (result.IsCompleted)
            {
                var view = result.Result;

                _viewsToModels[view] = tileModel;
            }

            return result;
        }

        /// <summary>
        /// Called without awaiting from WatchVideoAdvertAsync; the spinner overlay is disposed on
        /// every exit from the using block, the early return included.
        /// </summary>
        private async void UpdateTile(IVideoAdsTileView view)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                var tileModel = _viewsToModels[view];

                // Requests an update before awaiting the placement data, which is then used to
                // refresh the tile.
                _storeVideoAdsUpdateService.RequestUpdate();

                var videoAdsData = await _storeVideoAdsUpdateService.GetPlacementDataAsync(_videoAdsPlacementName);

                if (IsControllerDead)
                {
                    return;
                }

                // Valid data gives the tile its new reward and a cooldown timer; otherwise a
                // bubbling event asks for the tile to be hidden.
                if (ValidateVideoAdsData(videoAdsData))
                {
                    tileModel.VideoAdsData = videoAdsData;
                    view.SetBoostReward(tileModel.VideoAdsData.PromisedReward);
                    SetNewTimerIfPossible(view);
                }
                else
                {
                    DispatchBubblingEvent(new HideTileRequestedEvent(view));
                }
            }
        }

        private async Task WatchVideoAdvertAsync(IVideoAdsTileView tileView)
        {
            // Disabled first so further clicks are blocked while the ad loads and plays.
            tileView.DisableCollectButton();

            // The update lock is held across loading and showing and is released before UpdateTile
            // requests an update.
            using (_storeVideoAdsUpdateService.LockUpdate())
            {
                var videoAd = await _videoAdsFacade.LoadVideoAdAsync(_viewsToModels[tileView].VideoAdsData, ViewContext, StopToken);

                // Returning while the controller is dead skips both re-enabling the button and
                // UpdateTile.
                if (IsControllerDead)
                {
                    return;
                }

                if (videoAd.IsCompleted)
                {
                    await _videoAdsFacade.ShowVideoAsync(videoAd.Result, ViewContext, StopToken);
                }

                if (IsControllerDead)
                {
                    return;
                }
            }

            // Without preloading the button is enabled again at once; with preloading it stays
            // disabled here.
            if (!_videoAdsFacade.IsPreloadingEnabled)
            {
                tileView.EnableCollectButton();
            }

            UpdateTile(tileView);
        }

        private bool IsVideoAdPreloaded(string placementName)
        {
            // True when preloading is off, since there is nothing to wait for, or when the
            // placement's ad is loaded.
            return !_videoAdsFacade.IsPreloadingEnabled || _videoAdsFacade.IsLoaded(placementName);
        }

        private void SetNewTimerIfPossible(IVideoAdsTileView view)
        {
            // Example: an ExpirationTime 90 seconds ahead gives a 1:30 timer; an expiration now or
            // in the past shows no timer.
            var cooldown = _viewsToModels[view].ExpirationTime - Time.Now;

            if (cooldown > TimeSpan.Zero)
            {
                view.ShowTimerFromVideoAdvert(cooldown);
            }
        }

        /// <summary>
        /// Checks run in order: null, reward type, cooldown, readiness. A supported reward in
        /// cooldown is valid and reported as available without the readiness check. A supported
        /// reward not in cooldown and not ready is rejected as "IsBeingViewed" or "NotActive".
        /// </summary>
        private bool ValidateVideoAdsData(VideoAdsPlacementModel model)
        {
            if (model == null)
            {
                return false;
            }

            if (model.PromisedReward.Type != RewardType.BoostDaubAlert && model.PromisedReward.Type != RewardType.BoostDoubleXp)
            {
                Log.Error($"Reward type '{model.PromisedReward.Type}' is not supported by the boost store tab for video ads");
                _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(model.Name, false, "InvalidReward");
                return false;
            }

            if (model.IsInCooldown)
            {
                _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(model.Name, true);
                return true;
            }

            if (!_videoAdsFacade.IsPlacementReadyToBeShown(model))
            {
                _videoAdsAnalytics.SendShowVideoAdsUiAvailabilityInstrumentation(model.Name, false, model.IsBeingViewed ? "IsBeingViewed" : "NotActive");
                return false;
            }

            return true;
        }
    }
}
