/*
 * Drives the save-up HUD: it keeps the shown currency balance in sync with the provider, counts
 * down to the data expiration time, optionally loads and attaches the elite widget, and fills the
 * event and board reward views. InitializeAsync creates the countdown and the widget that the idle
 * animation, EnableUi and DisableUi work with. Deinitialize removes the subscriptions and disposes
 * the widget and the countdown. Because the constructor already subscribes to balance changes,
 * Deinitialize is needed even if InitializeAsync never ran; otherwise the provider keeps calling
 * this presenter.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using BB.Features.Utils;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;

namespace BB.Features.SaveUpGame.Common.Hud
{
    public class SaveUpHudPresenter : ISaveUpHudPresenter
    {
        private readonly ISaveUpHudComponent _hudComponent;
        private readonly ISaveUpCurrencyProvider _saveUpCurrencyProvider;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly ICreateSaveUpHudEliteWidgetCommand _createSaveUpHudEliteWidgetCommand;
        
        /// <summary>
        /// Stays null when the expiration time had already passed at setup; Deinitialize checks for
        /// that case.
        /// </summary>
        private Countdown _countdown;
        /// <summary>
        /// Null unless InitializeAsync ran with withEliteWidget and creation was not cancelled;
        /// EnableUi, DisableUi, Deinitialize and the idle animation all allow for null.
        /// </summary>
        private ISaveUpHudEliteWidget _eliteWidget;
        
        public SaveUpHudPresenter(
            ISaveUpHudComponent hudComponent,
            ISaveUpCurrencyProvider saveUpCurrencyProvider,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            ICreateSaveUpHudEliteWidgetCommand createSaveUpHudEliteWidgetCommand)
        {
            _hudComponent = hudComponent;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _createSaveUpHudEliteWidgetCommand = createSaveUpHudEliteWidgetCommand;
            
            _saveUpCurrencyProvider = saveUpCurrencyProvider;
            _saveUpCurrencyProvider.CurrencyBalanceChanged += OnCurrencyBalanceChanged;
            // Pushes the current balance right away, so the HUD is correct before the first change
            // event arrives.
            _hudComponent.UpdateCurrencyBalance(_saveUpCurrencyProvider.CurrencyBalance);
        }

        public ISaveUpHudComponent HudComponent => _hudComponent;
        
        public async Task InitializeAsync(bool withEliteWidget, DateTime dataExpirationTime, CancellationToken token)
        {
            // The timer starts before the widget download, so the remaining time shows while the
            // widget is still loading.
            SetupTimer(dataExpirationTime);

            if (withEliteWidget)
            {
                var createWidgetOperationResult = await _createSaveUpHudEliteWidgetCommand
                    .ExecuteAsync(token);
                
                // On cancellation the presenter returns without attaching the widget or starting
                // the idle animation. A result that completed anyway is disposed, so the loaded
                // widget is not left undisposed.
                if (token.IsCancellationRequested || createWidgetOperationResult.IsCancelled)
                {
                    createWidgetOperationResult.DisposeIfCompleted();
                    return;
                }

                _eliteWidget = createWidgetOperationResult.Result;
 
                _hudComponent.AddEliteWidget(_eliteWidget);
            }

            // Started only after _eliteWidget is assigned, so the elite animation joins the loop.
            // It is not awaited and runs until the token is cancelled.
            PlayIdleAnimation(token);
        }
        
        public void Deinitialize()
        {
            if (_eliteWidget != null)
            {
                // The widget is detached from the HUD before it is disposed.
                _hudComponent.RemoveEliteWidget(_eliteWidget);
                _eliteWidget.Dispose();
            }

            _saveUpCurrencyProvider.CurrencyBalanceChanged -= OnCurrencyBalanceChanged;
            
            if (_countdown != null)
            {
                // The handlers are detached before Dispose, so no further countdown callback
                // reaches the HUD.
                _countdown.Updated -= OnUpdated;
                _countdown.Stopped -= OnStopped;
                _countdown.Dispose();
            }
        }

        public void EnableUi()
        {
            _eliteWidget?.Enable();
            HudComponent.Enable();
        }

        public void DisableUi()
        {
            _eliteWidget?.Disable();
            HudComponent.Disable();
        }

        public async Task UpdateRewardViewsAsync(bool isLastRound, RewardModel[] eventRewards, RewardModel[] boardRewards, CancellationToken token)
        {
            var setupTasks = new List<Task>();

            // In the last round the event rewards view is not set up and the badge is shown
            // instead. Board rewards are set up in every case.
            if (!isLastRound)
            {
                _hudComponent.HideLastRoundBadge();
                setupTasks.Add(_setupRewardsComponentCommand.ExecuteAsync(_hudComponent.EventRewardsComponent, eventRewards, token));
            }
            else
            {
                _hudComponent.ShowLastRoundBadge();
            }

            setupTasks.Add(_setupRewardsComponentCommand.ExecuteAsync(_hudComponent.BoardRewardsComponent, boardRewards, token));
            // Both setups run at the same time. The awaited task completes when all of them have
            // finished, and it surfaces any failures.
            await Task.WhenAll(setupTasks);
        }

        /// <summary>
        /// This is async void, so InitializeAsync cannot await it, and an exception thrown here
        /// does not flow back to InitializeAsync.
        /// </summary>
        private async void PlayIdleAnimation(CancellationToken token)
        {
            var actions = new List<AbstractAction>();

            if (_eliteWidget != null)
            {
                actions.Add(_eliteWidget.GetAnimationAction());
            }
            actions.Add(_hudComponent.GetPanelAnimationAction());
            
            // Each cycle plays the elite widget animation, when there is a widget, and then the
            // panel animation. The HUD FramePulse steps the animation.
            await new RepeatInterval(new Sequence(actions).AsInterval(), 0)
                .StartActionAsync(_hudComponent.FramePulse, token)
                .WithFastCancellationSafe(token);
        }

        private void OnCurrencyBalanceChanged(int balance)
        {
            _hudComponent.UpdateCurrencyBalance(balance);
        }
        
        private void SetupTimer(DateTime expirationTime)
        {
            // A time that has already passed shows the expired state at once and creates no
            // countdown.
            if (expirationTime < Time.Now)
            {
                _hudComponent.SetTimerExpired();
                return;
            }

            _countdown = new Countdown(_hudComponent.FramePulse, 1000f, 1000f);
            _countdown.Updated += OnUpdated;
            _countdown.Stopped += OnStopped;
            _countdown.Start(expirationTime);
        }

        private void OnStopped(TimeSpan _)
        {
            _hudComponent.SetTimerExpired();
        }

        private void OnUpdated(TimeSpan timeSpan)
        {
            _hudComponent.UpdateTimer(TimeFormatter.ToMajorAndMinorDescriptionString(timeSpan));
        }
    }
}
