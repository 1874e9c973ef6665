/*
 * Drives the garden watering widget: it chooses the watering state the component displays, runs
 * countdowns for the cool-off and for automatic watering turning on, and shows tutorial tooltips.
 * Initialize must run first to build the component, the tutorial component, the promo presenter
 * and both countdowns. SetData then stores the garden, attaches handlers and renders the first
 * state. Later changes arrive through UpdateWateringState, chef data update events and the promo
 * presenter's PromoFinished event, while countdown ends and button clicks call the garden service.
 * Subclasses supply WaterAsync and use the component and garden through the protected fields.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.Chef.Popup.Garden.Watering.Promo;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Garden.Watering
{
    internal abstract class ChefGardenWateringPresenterBase : IChefGardenWateringPresenter
    {
        private readonly Func<ContainerNode, IChefGardenWateringComponent> _componentFactory;
        private readonly IChefGardenService _chefGardenService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefGardenWateringPromoPresenter _promoPresenter;
        private readonly Func<ContainerNode, IChefGardenWateringTutorialComponent> _tutorialComponentFactory;
        private readonly Tutorial.IChefGardenTutorialDataProvider _tutorialDataProvider;
        
        /// <summary>
        /// Counts down to the end of the watering cool-off; its handlers are attached only while
        /// watering is unavailable.
        /// </summary>
        private Countdown _wateringCountdown;
        /// <summary>
        /// Counts down to the garden's AutoWateringTurnOnTime while automatic watering is enabled
        /// but not yet turned on.
        /// </summary>
        private Countdown _autoWateringTurnOnCountdown;

        private ControllerBase _controller;
        private IChefGardenWateringTutorialComponent _tutorialComponent;
        
        /// <summary>
        /// Built in Initialize, so SetData and every method that touches the component need
        /// Initialize to have run.
        /// </summary>
        protected IChefGardenWateringComponent Component;
        /// <summary>
        /// Set by SetData and read on every refresh, so the refresh and countdown handlers assume
        /// SetData has run.
        /// </summary>
        protected ChefGarden Garden;

        protected ChefGardenWateringPresenterBase(
            Func<ContainerNode, IChefGardenWateringComponent> componentFactory,
            Func<ContainerNode, IChefGardenWateringTutorialComponent> tutorialComponentFactory,
            IChefGardenService chefGardenService,
            IOverlayFactory overlayFactory,
            ChefEventAggregator eventAggregator,
            IChefGardenWateringPromoPresenter promoPresenter,
            [JetBrains.Annotations.NotNull] Tutorial.IChefGardenTutorialDataProvider tutorialDataProvider)
        {
            _componentFactory = componentFactory;
            _chefGardenService = chefGardenService;
            _overlayFactory = overlayFactory;
            _eventAggregator = eventAggregator;
            _promoPresenter = promoPresenter;
            _tutorialComponentFactory = tutorialComponentFactory;
            _tutorialDataProvider = tutorialDataProvider;
        }
        
        public void Initialize(ControllerBase controller, ContainerNode containerNode)
        {
            _controller = controller;
            Component = _componentFactory.Invoke(containerNode);
            _tutorialComponent = _tutorialComponentFactory.Invoke(containerNode);
            _promoPresenter.Initialize(containerNode);
            _wateringCountdown = new Countdown(containerNode.GetFramePulse(), 1000, 1000);
            _autoWateringTurnOnCountdown = new Countdown(containerNode.GetFramePulse(), 1000, 1000);
        }

        public void SetData(ChefGarden garden)
        {
            Garden = garden;
            Component.WaterButtonClicked += OnWaterButtonClicked;
            _promoPresenter.PromoFinished += OnPromoFinished;
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);

            UpdateWateringComponent();
            // A boost shows as active only when it is enabled and its rules no longer need to be
            // shown. For example, an enabled multiplier with ShouldShowWateringMultiplierRules
            // true is passed as false.
            UpdateBoosts(garden.Watering.IsWateringMultiplierEnabled && !garden.Rules.ShouldShowWateringMultiplierRules,
                garden.Watering.IsAutoWateringEnabled && !garden.Rules.ShouldShowAutomaticWateringRules);
        }

        public Task PlayWateringMultiplierBoostStartedAnimationAsync()
        {
            return Component.PlayWateringMultiplierBoostStartedAnimationAsync();
        }

        public Task PlayWateringMultiplierBoostFinishedAnimationAsync()
        {
            return Component.PlayWateringMultiplierBoostFinishedAnimationAsync();
        }

        public Task PlayAutomaticWateringBoostStartedAnimationAsync()
        {
            return Component.PlayAutomaticWateringBoostStartedAnimationAsync();
        }

        public Task PlayAutomaticWateringBoostFinishedAnimationAsync()
        {
            return Component.PlayAutomaticWateringBoostFinishedAnimationAsync();
        }

        /// <summary>
        /// Both tooltips are re-evaluated on each call, so a tooltip the data provider no longer
        /// asks for is hidden rather than left on screen.
        /// </summary>
        public void ShowWateringReadyTooltipIfNeeded()
        {
            ShowFirstWateringTooltipIfNeeded();
            ShowSecondWateringTooltipIfNeeded();
        }

        public void UpdateWateringState()
        {
            UpdateWateringComponent();
            ShowWateringReadyTooltipIfNeeded();
        }

        public void ShowWateringExplanationTooltipIfNeeded()
        {
            // The auto-watering explanation takes precedence, so at most one explanation tooltip
            // is shown per call; neither is hidden here.
            if (_tutorialDataProvider.ShouldShowAutoWateringExplanationTooltip)
                _tutorialComponent.ShowAutoWateringExplanationTooltip();
            else if (_tutorialDataProvider.ShouldShowWateringExplanationTooltip)
                _tutorialComponent.ShowWateringExplanationTooltip();
        }

        /// <summary>
        /// Subclasses decide how a watering is played on the component.
        /// </summary>
        public abstract Task WaterAsync();

        /// <summary>
        /// Handlers are detached before the countdowns and components they update are disposed.
        /// </summary>
        public virtual void Dispose()
        {
            Component.WaterButtonClicked -= OnWaterButtonClicked;
            _promoPresenter.PromoFinished -= OnPromoFinished;
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _autoWateringTurnOnCountdown.Stopped -= OnAutoWateringTurnOnCountdownStopped;
            UnsubscribeFromWateringCountdownEvents();
            _wateringCountdown.Dispose();
            _autoWateringTurnOnCountdown.Dispose();
            Component.Dispose();
            _promoPresenter.Dispose();
            _tutorialComponent.Dispose();
        }
        
        private void ShowFirstWateringTooltipIfNeeded()
        {
            if (_tutorialDataProvider.ShouldShowFirstWateringTooltip)
                _tutorialComponent.ShowFirstWateringReadyTooltip();
            else
                _tutorialComponent.HideFirstWateringReadyTooltip();
        }

        private void ShowSecondWateringTooltipIfNeeded()
        {
            if (_tutorialDataProvider.ShouldShowSecondWateringTooltip)
                _tutorialComponent.ShowSecondWateringReadyTooltip();
            else
                _tutorialComponent.HideSecondWateringReadyTooltip();
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode obj)
        {
            ShowWateringReadyTooltipIfNeeded();
        }
        
        private async void OnWaterButtonClicked()
        {
            // The spinner overlay stays up while the service call runs and is removed by the using
            // block when the call completes or throws.
            using (_overlayFactory.Show(_controller.ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await _chefGardenService.WaterAsync(_controller, _controller.StopToken);
            }
        }

        private void UpdateWateringComponent()
        {
            // Both countdowns' handlers are detached first, so a repeated refresh does not stack
            // handlers and a countdown from an earlier state does not drive the new one.
            UnsubscribeFromWateringCountdownEvents();
            _autoWateringTurnOnCountdown.Stopped -= OnAutoWateringTurnOnCountdownStopped;

            // Decision order is cool-off first, then automatic watering, then manual watering. For
            // example, a garden still cooling off shows the countdown even when automatic watering
            // is enabled.
            if (!Garden.Watering.IsWateringAvailable)
            {
                SubscribeToWateringCountdownEvents();
                Component.SetWateringCountDown();
                // The label is set right away so the remaining time shows before the countdown's
                // first update.
                Component.SetTimeBeforeWatering(Garden.Watering.WateringCoolOffEndTime - Time.Now);
                _wateringCountdown.Start(Garden.Watering.WateringCoolOffEndTime);
            }
            else if (Garden.Watering.IsAutoWateringEnabled)
            {
                if (Garden.Field.IsWateringAvailable)
                {
                    // Automatic watering is requested at once when it is already turned on or when
                    // all unlocked spots are planted. Otherwise the widget waits for
                    // AutoWateringTurnOnTime and offers the manual turn-on.
                    if (Garden.Watering.IsAutoWateringTurnedOn || Garden.Field.IsAllUnlockedSpotsPlanted)
                    {
                        RequestAutoWateringResult();
                    }
                    else
                    {
                        _autoWateringTurnOnCountdown.Stopped += OnAutoWateringTurnOnCountdownStopped;
                        _autoWateringTurnOnCountdown.Start(Garden.Watering.AutoWateringTurnOnTime);
                        Component.SetAutoWateringManualTurningOnAvailable();
                    }
                }
                else if (Garden.Field.UnlockedSpotsCount == 1)
                {
                    Component.SetWateringUnavailable();
                }
                else
                {
                    Component.SetAutoWateringManualTurningOnUnavailable();
                }
            }
            else
            {
                if (Garden.Field.IsWateringAvailable)
                    Component.SetWateringAvailable();
                else
                    Component.SetWateringUnavailable();
            }

            // The promo is refreshed on every path, after the watering state has been chosen.
            _promoPresenter.SetData(Garden.Watering.Promo);
        }

        private void UpdateBoosts(bool wateringMultiplierBoostActive, bool automaticWateringBoostActive)
        {
            Component.UpdateWateringMultiplierBoostStatus(wateringMultiplierBoostActive);
            Component.UpdateAutomaticWateringBoostStatus(automaticWateringBoostActive);
        }

        private void OnWateringCountdownUpdated(TimeSpan timeSpan)
        {
            Component.SetTimeBeforeWatering(timeSpan);
        }

        /// <summary>
        /// When the cool-off ends the label is pinned to zero. Automatic watering is then requested
        /// if it is available; otherwise the garden's watering state is fetched again.
        /// </summary>
        private void OnWateringCountdownStopped(TimeSpan timeSpan)
        {
            UnsubscribeFromWateringCountdownEvents();
            Component.SetTimeBeforeWatering(TimeSpan.Zero);

            if (Garden.IsAutoWateringAvailable)
            {
                RequestAutoWateringResult();
            }
            else
            {
                UpdateGardenWateringState();
            }
        }

        private void OnAutoWateringTurnOnCountdownStopped(TimeSpan timeSpan)
        {
            // The handler detaches itself because this stop is handled once per started countdown.
            _autoWateringTurnOnCountdown.Stopped -= OnAutoWateringTurnOnCountdownStopped;
            RequestAutoWateringResult();
        }
        
        /// <summary>
        /// Callers cannot await this async void method. The tooltips are refreshed only if the
        /// controller was not stopped while the service call ran.
        /// </summary>
        private async void UpdateGardenWateringState()
        {
            await _chefGardenService.UpdateGardenWateringStateAsync(_controller, _controller.StopToken);
            
            if (_controller.StopToken.IsCancellationRequested)
                return;

            ShowWateringReadyTooltipIfNeeded();
        }
        
        private async void RequestAutoWateringResult()
        {
            await _chefGardenService.RequestAutoWateringResultAsync(_controller, _controller.StopToken);
        }

        /// <summary>
        /// An expired promo triggers a reload of the garden watering state.
        /// </summary>
        private void OnPromoFinished()
        {
            UpdateGardenWateringState();
        }

        #region Subscribing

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

        #endregion
    }
}
