/*
 * Runs the garden tile of the banners panel. The view is created asynchronously during initialize;
 * start awaits it, wires the garden button, draws the tile from settings and session data, redraws
 * on every chef data update, and raises the tab-ready event. The status area shows one mode in
 * priority order: collect, manual watering available, plant, timer, then auto-watering. The
 * booster icon depends on whether auto-watering already took the status area. A countdown feeds
 * the timer text, and it is subscribed only while timer mode is shown.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using System;

namespace BB.Features.Chef.Popup.Main.BannersPanel.Garden
{
    internal class ChefGardenFeatureAreaController : ControllerBase
    {
        private readonly IBannerViewsFactory _viewsFactory;
        private readonly ChefSettings _chefSettings;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly IChefNavigationService _navigationService;
        private readonly ChefSession _chefSession;
        private readonly IChefGardenWateringPromoPresenter _promoPresenter;
        private readonly IChefAnalytics _chefAnalytics;

        /// <summary>
        /// Stays null until async creation completes, and stays null for good if creation ends
        /// without a result. Code reached from OnStop and OnDispose checks it for null.
        /// </summary>
        private IChefGardenFeatureAreaView _view;
        /// <summary>
        /// Kept so OnStart awaits the same creation that OnInitialize started, rather than creating
        /// a second view.
        /// </summary>
        private System.Threading.Tasks.Task _createViewTask;
        private Countdown _wateringCountdown;

        public ChefGardenFeatureAreaController(IBannerViewsFactory viewsFactory, ChefSettings chefSettings, ChefEventAggregator chefEventAggregator, IChefNavigationService navigationService, ChefSession chefSession, IChefGardenWateringPromoPresenter promoPresenter, IChefAnalytics chefAnalytics)
        {
            _viewsFactory = viewsFactory;
            _chefSettings = chefSettings;
            _chefEventAggregator = chefEventAggregator;
            _navigationService = navigationService;
            _chefSession = chefSession;
            _promoPresenter = promoPresenter;
            _chefAnalytics = chefAnalytics;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            _createViewTask = CreateAndAddViewAsync();
            // Created here, before any view exists, so the unsubscribe and Dispose calls in
            // OnDispose always have a countdown to act on.
            _wateringCountdown = new Countdown(Canvas.GetFramePulse(), 1000, 1000);
        }

        protected override async void OnStart()
        {
            await _createViewTask;
            // The await may finish after the controller was stopped, or without a view. In either
            // case nothing gets wired, and the unsubscribes in OnStop have nothing to remove.
            if (StopToken.IsCancellationRequested || _view == null)
            {
                return;
            }

            _view.GardenButtonClicked += OnGardenButtonClicked;
            UpdateState();

            _chefEventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            // Raised only after the first full draw, so listeners see the tile already populated.
            _chefEventAggregator.BannersPanelTabReady.Raise();
        }

        protected override void OnStop()
        {
            if (_view != null)
            {
                _view.GardenButtonClicked -= OnGardenButtonClicked;
            }

            _chefEventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _chefEventAggregator.BannersPanelTabReady.Clear();
        }

        protected override void OnDispose()
        {
            // Detaches the timer handlers before the view is removed, so countdown events no
            // longer reach it.
            UnsubscribeFromWateringCountdownEvents();

            if (_view != null)
            {
                _view.RemoveFromParent();
            }
            _wateringCountdown.Dispose();
            _promoPresenter.Dispose();
        }

        /// <summary>
        /// Rebuilds the whole tile from the current session. It runs on start and on every
        /// ChefDataUpdated, whatever the mode.
        /// </summary>
        private void UpdateState()
        {
            // Drops any earlier timer subscription. Only the timer branch of
            // UpdateGardenStatusIcon subscribes again, so repeated updates leave at most one pair
            // of handlers attached.
            UnsubscribeFromWateringCountdownEvents();

            // With the garden disabled, only the availability state changes. Counters, status mode
            // and booster icon keep what they showed before.
            if (!_chefSettings.ChefGardenEnabled)
            {
                _view.SetGardenFeatureStatus(false);
                return;
            }

            _view.SetGardenFeatureStatus(true);

            var gardenStatus = _chefSession.GardenStatus;
            var watering = _chefSession.GardenWatering;

            _view.SetReadyToCollectIngredients(gardenStatus.ReadyToCollectIngredients);
            _promoPresenter.SetData(watering.Promo);

            // The status icon must be decided first, because its result tells the booster icon
            // whether auto-watering is already on display.
            var isAutowateringShownInsteadOfGardenStatus = UpdateGardenStatusIcon(gardenStatus, watering);
            UpdateWateringBoostersIcon(watering, isAutowateringShownInsteadOfGardenStatus);
        }

        private async System.Threading.Tasks.Task CreateAndAddViewAsync()
        {
            // DisposeToken lets disposal cancel the factory call. A result that is not completed
            // leaves _view null, and OnStart then returns early.
            var result = await _viewsFactory.CreateChefGardenFeatureAreaViewAsync(DisposeToken);

            if (result.IsCompleted)
            {
                // If the controller was disposed during the await, OnDispose has already run and
                // will not remove a view. The new view is therefore disposed here instead of being
                // attached.
                if (State == ControllerState.Disposed)
                {
                    result.Result.Dispose();
                }
                else
                {
                    _view = result.Result;
                    Canvas.AddChild(_view);
                    // The promo presenter is initialized with the canvas only when a view was
                    // actually attached.
                    _promoPresenter.Initialize(Canvas);
                }
            }
        }

        /// <summary>
        /// Examples. The flag is false with auto-watering and the multiplier both on: the icon
        /// shows "double_auto". The flag is true with the multiplier on: only the double booster
        /// shows, since the status area already shows auto. The flag is true with the multiplier
        /// off: the icon is hidden. A true flag implies auto-watering is enabled, because that is
        /// the only branch that returns true.
        /// </summary>
        private void UpdateWateringBoostersIcon(ChefGardenWatering watering, bool isAutowateringShownInsteadOfGardenStatus)
        {
            if (!isAutowateringShownInsteadOfGardenStatus && watering.IsAutoWateringEnabled)
            {
                if (watering.IsWateringMultiplierEnabled)
                {
                    _view.ShowAllWateringBoosters();
                }
                else
                {
                    _view.ShowAutoWateringBoost();
                }
            }
            else if (watering.IsWateringMultiplierEnabled)
            {
                _view.ShowWateringMultiplierBoost();
            }
            else
            {
                _view.HideBoosterIcon();
            }
        }

        /// <summary>
        /// Returns true only when every other mode is ruled out and auto-watering takes the status
        /// area. Example: ingredients are ready to collect and auto-watering is on. This shows
        /// collect mode and returns false, so the booster icon can still show auto.
        /// </summary>
        private bool UpdateGardenStatusIcon(ChefGardenStatusModel gardenStatus, ChefGardenWatering watering)
        {
            if (gardenStatus.IsReadyForCollecting)
            {
                _view.SetReadyToCollectMode();
                return false;
            }

            // Manual watering outranks planting. Once auto-watering is enabled this branch is
            // skipped, even when watering is available.
            if (watering.IsWateringAvailable && !watering.IsAutoWateringEnabled)
            {
                _view.SetWateringAvailableMode();
                return false;
            }

            if (gardenStatus.IsReadyForPlanting)
            {
                _view.SetReadyToPlantMode();
                return false;
            }

            if (!watering.IsAutoWateringEnabled)
            {
                // Subscribing before Start lets the first Updated tick reach the view. UpdateState
                // unsubscribed these handlers beforehand, so this adds exactly one pair.
                SubscribeToWateringCountdownEvents();
                _view.SetWateringTimerMode();
                _wateringCountdown.Start(gardenStatus.NextWateringTime);
                return false;
            }

            _view.SetAutoWateringBoostStatus(true);
            return true;
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            UpdateState();
        }

        private void OnGardenButtonClicked()
        {
            _chefAnalytics.SendGardenButtonFromMenuClicked(_chefSession.Id);
            _navigationService.NavigateToPage(ChefPage.Garden);
        }

        private void OnWateringCountdownUpdated(TimeSpan timeSpan)
        {
            _view.SetWateringTimerText(timeSpan);
        }

        /// <summary>
        /// When the countdown ends, the text is pinned to zero and the handlers detach. The status
        /// stays in timer mode until the next data update redraws the tile.
        /// </summary>
        private void OnWateringCountdownStopped(TimeSpan timeSpan)
        {
            UnsubscribeFromWateringCountdownEvents();
            _view.SetWateringTimerText(TimeSpan.Zero);
        }

        private void SubscribeToWateringCountdownEvents()
        {
            _wateringCountdown.Updated += OnWateringCountdownUpdated;
            _wateringCountdown.Stopped += OnWateringCountdownStopped;
        }

        private void UnsubscribeFromWateringCountdownEvents()
        {
            _wateringCountdown.Updated -= OnWateringCountdownUpdated;
            _wateringCountdown.Stopped -= OnWateringCountdownStopped;
        }
    }
}
