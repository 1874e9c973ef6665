/*
 * Presenter for the tiers button and its hourly chest panel. Call order matters: Initialize
 * supplies the controller, SetupView builds both components from the node, Start wires the events
 * and plays the intro, and Stop unwires them and disposes the countdown. After the intro,
 * UpdateTiersButtonComponent is the single refresh path. It resets or starts the chest countdown,
 * sets the points, and shows the chest, the timer or nothing from the session's hourly chest
 * model. While running, it is also the cooking flow's TiersButtonAnimator.
 */
using System;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Presenters;
using BB.Features.Chef.Popup.Infrastructure;
using BB.Features.Chef.Popup.Infrastructure.Navigation;
using BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure;
using BB.Features.Chef.Popup.Main.Navigation;
using BB.Features.Utils;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.TiersButton
{
    internal class ChefTiersButtonPresenter : IChefTiersButtonPresenter
    {
        private readonly ChefSession _chefSession;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly IChefCookingFlowDataHolder _cookingFlowDataHolder;
        private readonly IChefAnalytics _chefAnalytics;
        private readonly IChefNavigationHolder _navigationHolder;
        /// <summary>
        /// Completed with true once Start has shown and refreshed the button, and
        /// UnlockTierIfNeededAsync waits on it. If the start is cancelled it is never completed.
        /// </summary>
        private readonly TaskCompletionSource<bool> _shownTaskTcs;

        private readonly Func<ContainerNode, IChefTiersButtonComponent> _tiersButtonComponentFactory;
        private readonly Func<ContainerNode, IChefHourlyChestPanelComponent> _hourlyChestPanelFactory;

        private readonly IChefNavigationService _navigationService;
        private readonly IRequestChefCollectHourlyChestCommand _collectHourlyChestCommand;
        private readonly IOverlayFactory _overlayFactory;

        private IChefHourlyChestPanelComponent _hourlyChestPanelComponent;
        private ControllerBase _controller;

        private Countdown _hourlyChestCountdown;
        private IChefTiersButtonComponent _tiersButtonComponent;

        public ChefTiersButtonPresenter(
            ChefSession chefSession,
            ChefEventAggregator eventAggregator,
            IChefCookingFlowDataHolder cookingFlowDataHolder,
            IChefAnalytics chefAnalytics,
            IChefNavigationHolder navigationHolder,
            IChefNavigationService navigationService,
            IRequestChefCollectHourlyChestCommand collectHourlyChestCommand,
            IOverlayFactory overlayFactory,
            Func<ContainerNode, IChefTiersButtonComponent> tiersButtonComponentFactory,
            Func<ContainerNode, IChefHourlyChestPanelComponent> hourlyChestPanelFactory)
        {
            _shownTaskTcs = new TaskCompletionSource<bool>();

            _chefSession = chefSession;
            _eventAggregator = eventAggregator;
            _cookingFlowDataHolder = cookingFlowDataHolder;
            _chefAnalytics = chefAnalytics;
            _navigationHolder = navigationHolder;

            _tiersButtonComponentFactory = tiersButtonComponentFactory;
            _hourlyChestPanelFactory = hourlyChestPanelFactory;

            _navigationService = navigationService;
            _collectHourlyChestCommand = collectHourlyChestCommand;
            _overlayFactory = overlayFactory;
        }

        /// <summary>
        /// Read from the session on every access, so it follows the latest user tier data.
        /// </summary>
        protected ChefTiersHourlyChestModel HourlyChestModel => _chefSession.UserTier.HourlyChest;

        public void SetupView(ContainerNode node)
        {
            _tiersButtonComponent = _tiersButtonComponentFactory.Invoke(node);
            // With an unlock animation pending, the button starts on the previous tier so
            // UnlockTierIfNeededAsync can animate up to the current one. Otherwise the current
            // tier is shown directly.
            _tiersButtonComponent.SetTier(_chefSession.ShouldPlayClassUnlockAnimations
                ? _chefSession.PreviousUserTierId
                : _chefSession.UserTier.Id);

            _hourlyChestPanelComponent = _hourlyChestPanelFactory.Invoke(node);

            _tiersButtonComponent.SetCurrentPoints(_chefSession.UserTier.CurrentPoints);
        }

        public async void Start()
        {
            // Needs SetupView first, because the countdown is driven by the tiers button
            // component's frame pulse.
            _hourlyChestCountdown = new Countdown(_tiersButtonComponent.FramePulse, 1000f, 1000f);
            _hourlyChestCountdown.Stopped += OnHourlyChestCountdownStopped;
            _hourlyChestCountdown.Updated += OnHourlyChestCountdownUpdated;
            _tiersButtonComponent.Clicked += OnClicked;
            _eventAggregator.ChefDataUpdated.Subscribe(OnChefDataUpdated);
            _eventAggregator.KitchenOpened.Subscribe(OnKitchenOpened);
            // Lets the cooking flow drive this presenter's animation methods until Stop sets it
            // back to null.
            _cookingFlowDataHolder.TiersButtonAnimator = this;

            // The stop token is checked after the intro, so a stopped controller gets no refresh,
            // no shown signal and no analytics.
            await StartAsync(_controller.StopToken);
            if (_controller.StopToken.IsCancellationRequested)
            {
                return;
            }

            UpdateTiersButtonComponent();
            _shownTaskTcs.SetResult(true);

            // Chest-ready analytics is sent here only when returning from the tiers map page with
            // the chest already available. OnHourlyChestCountdownStopped covers a countdown that
            // ends while this page is open.
            if (_navigationHolder.BackwardNavigationPage == ChefPage.TiersMap && HourlyChestModel.Available)
            {
                _chefAnalytics.SendTiersButtonChestReadyToBeCollected(_chefSession.Id, _chefSession.UserTier.Id);
            }
        }

        public void Stop()
        {
            _cookingFlowDataHolder.TiersButtonAnimator = null;
            _eventAggregator.ChefDataUpdated.Unsubscribe(OnChefDataUpdated);
            _eventAggregator.KitchenOpened.Unsubscribe(OnKitchenOpened);
            _tiersButtonComponent.Clicked -= OnClicked;
            _hourlyChestCountdown.Stopped -= OnHourlyChestCountdownStopped;
            _hourlyChestCountdown.Updated -= OnHourlyChestCountdownUpdated;
            // ChestClicked was subscribed in StartAsync rather than in Start.
            _hourlyChestPanelComponent.ChestClicked -= OnChestClicked;

            _hourlyChestCountdown.Dispose();
        }

        public async Task UnlockTierIfNeededAsync()
        {
            if (_chefSession.ShouldPlayClassUnlockAnimations)
            {
                // Cleared before any await, so a second call finds the flag false and does
                // nothing.
                _chefSession.ShouldPlayClassUnlockAnimations = false;

                // The tier id is captured before waiting, so the unlock plays for the tier that is
                // current when the call is made.
                var tierId = _chefSession.UserTier.Id;
                await _shownTaskTcs.Task;
                await _tiersButtonComponent.UnlockTierAsync(tierId);
            }
        }

        public void PauseCyclicAnimation()
        {
            _tiersButtonComponent.PauseCyclicAnimation();
        }

        public void ResumeCyclicAnimation()
        {
            _tiersButtonComponent.ResumeCyclicAnimation();
        }

        public Task AnimateLightSwipeAsync(int order)
        {
            return _tiersButtonComponent.AnimateLightSwipeAsync(order);
        }

        public void Initialize(ControllerBase controller)
        {
            _controller = controller;
        }

        private async Task StartAsync(System.Threading.CancellationToken token)
        {
            _hourlyChestPanelComponent.ChestClicked += OnChestClicked;

            _tiersButtonComponent.PauseCyclicAnimation();
            // Captured before awaiting. With an unlock pending, the cyclic animation stays paused
            // after the intro even if the flag is cleared during the show.
            var shouldResumeCyclicAnimation = !_chefSession.ShouldPlayClassUnlockAnimations;
            await _tiersButtonComponent.ShowAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            await _tiersButtonComponent.AnimateStartAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (shouldResumeCyclicAnimation)
            {
                _tiersButtonComponent.ResumeCyclicAnimation();
            }

            // Reached only when neither the show nor the start animation was cancelled.
            _tiersButtonComponent.SetupNameAndPointsAnimation();
        }

        private void OnChefDataUpdated(ChefDataUpdatedEventMode mode)
        {
            // HourlyChestCollected is skipped. After a collect started from this panel,
            // CollectChestAsync refreshes the view itself once the command returns.
            if (mode != ChefDataUpdatedEventMode.HourlyChestCollected)
            {
                UpdateTiersButtonComponent();
            }
        }

        private void OnHourlyChestCountdownUpdated(TimeSpan timeSpan)
        {
            _hourlyChestPanelComponent.SetTimerText(timeSpan);
        }

        private void UpdateTiersButtonComponent()
        {
            // The countdown is updated first, then the panel is chosen below from the same model.
            UpdateHourlyChestCountdown();
            _tiersButtonComponent.SetCurrentPoints(_chefSession.UserTier.CurrentPoints);

            if (HourlyChestModel.Available)
            {
                OnChestAvailable();
            }
            else
            {
                OnChestUnavailable();
            }
        }

        private void OnClicked()
        {
            // The analytics indicator is resolved from the hourly chest model before navigating to
            // the tiers map.
            _chefAnalytics.SendTiersButtonClicked(_chefSession.Id, ChefIndicatorResolver.ResolveFromHourlyChest(HourlyChestModel));
            _navigationService.NavigateToPage(ChefPage.TiersMap);
        }

        private void OnKitchenOpened()
        {
            _tiersButtonComponent.ResumeCyclicAnimation();
        }

        private void OnHourlyChestCountdownStopped(TimeSpan _)
        {
            // Runs when the countdown ends. It sends the chest-ready analytics, then refreshes,
            // rereading the model to choose the chest or the timer.
            _chefAnalytics.SendTiersButtonChestReadyToBeCollected(_chefSession.Id, _chefSession.UserTier.Id);
            UpdateTiersButtonComponent();
        }

        private void UpdateHourlyChestCountdown()
        {
            // There are three cases. If the chest is available, the countdown is reset. If it is
            // unavailable but unlocked, the countdown runs to NextCollectTime. If it is locked,
            // the countdown is left as it is.
            if (HourlyChestModel.Available)
            {
                _hourlyChestCountdown.Reset();
            }
            else if (!HourlyChestModel.Locked)
            {
                _hourlyChestCountdown.Start(HourlyChestModel.NextCollectTime);
            }
        }

        private void OnChestClicked()
        {
            // The task is not awaited, so the click handler returns at once and CollectChestAsync
            // does the rest.
            _ = CollectChestAsync();
        }

        private void OnChestAvailable()
        {
            _hourlyChestPanelComponent.ShowChest();
            _hourlyChestPanelComponent.ShowAsync();
        }

        private void OnChestUnavailable()
        {
            if (HourlyChestModel.Locked)
            {
                _hourlyChestPanelComponent.Hide();
            }
            else
            {
                _hourlyChestPanelComponent.ShowTimer();
                // The timer text is set immediately from the remaining time, so the panel shows a
                // value before the countdown's first Updated call. For example, a NextCollectTime
                // 90 seconds after Time.Now passes a 90-second TimeSpan.
                _hourlyChestPanelComponent.SetTimerText(HourlyChestModel.NextCollectTime - Time.Now);
                _hourlyChestPanelComponent.ShowAsync();
            }
        }

        private async Task CollectChestAsync()
        {
            // While the collect command runs, panel events are blocked and a spinner overlay
            // covers a child view context. All three are disposed in reverse order when it ends,
            // whether or not it was cancelled.
            using (_hourlyChestPanelComponent.BlockEvents())
            using (var childViewContext = _controller.ViewContext.CreateChild())
            using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
            {
                await _collectHourlyChestCommand.ExecuteAsync(_controller, childViewContext, _controller.StopToken);
                // The refresh and the collected analytics happen only if the controller is still
                // running.
                if (!_controller.StopToken.IsCancellationRequested)
                {
                    UpdateTiersButtonComponent();
                    _chefAnalytics.SendHourlyChestFromMainCollected(_chefSession.Id);
                }
            }
        }
    }
}
