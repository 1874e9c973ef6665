/*
 * Shared presenter logic for a garden boost button. It tracks whether a boost is running by
 * comparing its end time with Time.Now, keeps the button mode and timer text in step with a
 * countdown, and raises start and finish events on transitions. On click it runs the featured
 * triggers for the boost's features. Initialize must come first, because it creates the component
 * and the countdown that every other member uses, and Dispose removes the subscriptions. When the
 * countdown stops, or when a subclass reports a received boost, the garden service is asked to
 * refresh the watering state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Garden.Models;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using ContainerNode = Monosyne.Scene.V3.ContainerNode;

namespace BB.Features.Chef.Popup.Garden.Boosts {
    internal abstract class ChefGardenBoostButtonPresenterBase {
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IChefGardenService _gardenService;

        private IChefGardenBoostButtonComponent _component;
        private Countdown _boostCountdown;
        
        /// <summary>
        /// The features passed to the triggering system on click; set by UpdateData.
        /// </summary>
        private IReadOnlyCollection<FeatureModel> _features;
        /// <summary>
        /// The last known boost state, used to detect changes so that each start or finish event
        /// fires once per transition.
        /// </summary>
        private bool _isActive;

        protected abstract IChefGardenBoostButtonComponent CreateButtonComponent(ContainerNode rootNode);

        protected abstract void TriggerBoostStartedEvent();
        protected abstract void TriggerBoostFinishedEvent();

        protected ChefGardenBoostButtonPresenterBase(IFeaturedTriggeringSystem featuredTriggeringSystem, IOverlayFactory overlayFactory, IChefGardenService gardenService) {
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _overlayFactory = overlayFactory;
            _gardenService = gardenService;
        }
        
        protected ControllerBase Controller { get; private set; }

        public virtual void Initialize(ControllerBase controller, ContainerNode rootNode) {
            Controller = controller;
            _component = CreateButtonComponent(rootNode);
            
            // The countdown runs on the root node's frame pulse.
            _boostCountdown = new Countdown(rootNode.GetFramePulse(), 1000f, 1000f);
            
            _component.Clicked += OnBuyButtonClicked;
        }

        public virtual void Dispose() {
            _component.Clicked -= OnBuyButtonClicked;
            UnsubscribeFromCountdownEvents();
            _boostCountdown.Dispose();
        }

        protected virtual void ToActiveMode() {
            _component.ToActiveMode();
        }

        protected virtual Task HandleButtonClickedAsync(IViewContext viewContext) {
            // Default click action: the stored features are triggered for the controller. The
            // locked view context is not used here, but overrides can use it.
            return _featuredTriggeringSystem.TriggerAsync(_features, Controller, null);
        }

        protected void UpdateData(IReadOnlyCollection<FeatureModel> features, DateTime boostEndTime) { 
            _features = features;
            // Set before UpdateButtonState so that fresh data raises no transition event. For
            // example, an end time one hour ahead makes this true, and the active branch then
            // skips TriggerBoostStartedEvent.
            _isActive = boostEndTime > Time.Now;

            UpdateButtonState(boostEndTime);
        }

        protected void OnBoostReceived() {
            UpdateGardenWateringState();
        }
        
        protected void UpdateButtonState(DateTime boostEndTime) {
            // Dropping the handlers first keeps repeated calls from stacking duplicates. Handlers
            // are attached again only when the boost is still running.
            UnsubscribeFromCountdownEvents();
            
            if (boostEndTime > Time.Now) {
                SubscribeToCountdownEvents();
                ToActiveMode();
                _boostCountdown.Start(boostEndTime);

                // Fires only on an inactive-to-active change, such as UpdateBoost after a boost
                // was bought while _isActive was false.
                if (!_isActive) {
                    _isActive = true;
                    TriggerBoostStartedEvent();
                }
            }
            else {
                _component.ToInactiveMode();
                
                // Fires once when a running boost is found expired; later calls with the same end
                // time see _isActive false and stay quiet.
                if (_isActive) {
                    _isActive = false;
                    TriggerBoostFinishedEvent();
                }
            }
        }

        /// <summary>
        /// Async void handler. An invisible overlay blocks input while it waits for the view
        /// context lock, and the stop token is checked after the lock is taken because the
        /// controller may have stopped in the meantime.
        /// </summary>
        private async void OnBuyButtonClicked() {
            using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.InvisibleOverlay)) {
                using (var lockedViewContext = await Controller.ViewContext.LockAsync()) {
                    if (Controller.StopToken.IsCancellationRequested) {
                        return;
                    }

                    await HandleButtonClickedAsync(lockedViewContext);
                }
            }
        }

        private void OnBoostCountdownUpdated(TimeSpan timeSpan) {
            _component.SetTimerText(timeSpan);
        }
        
        private void OnBoostCountdownStopped(TimeSpan timeSpan) {
            // The finished countdown no longer needs handlers; the watering refresh decides what
            // comes next.
            UnsubscribeFromCountdownEvents();
            UpdateGardenWateringState();
        }

        /// <summary>
        /// Fire and forget. The refresh is cancelled through the controller's stop token.
        /// </summary>
        private async void UpdateGardenWateringState() {
            await _gardenService.UpdateGardenWateringStateAsync(Controller, Controller.StopToken);
        }

        private void SubscribeToCountdownEvents() {
            _boostCountdown.Updated += OnBoostCountdownUpdated;
            _boostCountdown.Stopped += OnBoostCountdownStopped;
        }

        private void UnsubscribeFromCountdownEvents() {
            _boostCountdown.Updated -= OnBoostCountdownUpdated;
            _boostCountdown.Stopped -= OnBoostCountdownStopped;
        }
    }
}
