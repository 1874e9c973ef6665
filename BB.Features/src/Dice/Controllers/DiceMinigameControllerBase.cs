/*
 * Runs one dice minigame session from asset loading to close. OnStart preloads assets behind a
 * spinner, lets the subclass load its UI config and build the view, subscribes to boost, view,
 * aggregator and dispatcher events, then shows the popup while RunMinigameCycleAsync loops over
 * rolls. Each loop pass waits for a tap or hold, requests a roll, and then either ends the session
 * on an inactive result, handles running out of rolls, or animates the dice and schedules step
 * actions before unblocking the controls. Hold gestures toggle auto-roll through EventAggregator,
 * so this controller reacts in its own handlers. OnStop removes exactly the handlers OnStart added
 * and disposes the view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Dice.Common;
using BB.Features.Dice.Common.Animators;
using BB.Features.Dice.Common.Data;
using BB.Features.Dice.Common.Factories;
using BB.Features.Dice.Common.Scheduling;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Popups;
using BB.Features.Dice.Communication.Analytics;
using BB.Features.Dice.Communication.Api;
using BB.Features.Dice.Communication.Models.Roll;
using BB.Features.Dice.Communication.Requests;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using BB.Features.SaveUpGame;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Signals.Operators;

namespace BB.Features.Dice.Controllers
{
    /// <summary>
    /// Every exit path completes with Unit.Nothing, so callers learn only that the session ended.
    /// </summary>
    internal abstract class DiceMinigameControllerBase : ControllerWithResultBase<Unit>
    {
        protected DiceEventAggregator EventAggregator { get; }
        /// <summary>
        /// This class never assigns it; a subclass must set it before ProcessStepsAsync runs,
        /// because that method calls it without a null check.
        /// </summary>
        protected IDiceStepActionScheduler StepActionScheduler { get; set; }
        protected IDiceMinigameViewsFactory MinigameViewsFactory { get; }
        /// <summary>
        /// Stays null until CreateMinigameViewAsync succeeds, and OnStop relies on that to know
        /// whether any handlers were attached.
        /// </summary>
        public IMinigameView View { get; private set; }

        private readonly IDiceCommunicationService _diceCommunicationService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IDiceMinigameDataUpdater _dataUpdater;
        private readonly IDiceMinigameDataFacade _dataFacade;
        private readonly IDiceDispatcher _diceDispatcher;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IDiceAssetsLoader _assetsLoader;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IDicePathResolver _dicePathResolver;
        private readonly IDiceRollAnimator _diceRollAnimator;
        private readonly IBoostsManager _boostsManager;
        private readonly DiceAnalytics _diceAnalytics;

        protected DiceMinigameControllerBase(
            IBoostsManager boostsManager,
            IDicePathResolver dicePathResolver,
            IDiceMinigameViewsFactory minigameViewsFactory,
            IDiceRollAnimator diceRollAnimator,
            DiceEventAggregator diceEventAggregator,
            IDiceCommunicationService diceCommunicationService,
            IShowPopupCommand showPopupCommand,
            IDiceMinigameDataUpdater dataUpdater,
            IDiceMinigameDataFacade dataFacade,
            IDiceDispatcher diceDispatcher,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IDiceAssetsLoader assetsLoader,
            IOverlayFactory overlayFactory,
            DiceAnalytics diceAnalytics)
        {
            _boostsManager = boostsManager;
            EventAggregator = diceEventAggregator;
            _dicePathResolver = dicePathResolver;
            MinigameViewsFactory = minigameViewsFactory;
            _diceRollAnimator = diceRollAnimator;
            _diceCommunicationService = diceCommunicationService;
            _showPopupCommand = showPopupCommand;
            _dataUpdater = dataUpdater;
            _dataFacade = dataFacade;
            _diceDispatcher = diceDispatcher;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _assetsLoader = assetsLoader;
            _overlayFactory = overlayFactory;
            _diceAnalytics = diceAnalytics;
        }

        /// <summary>
        /// An async void override, so callers cannot await it. Each await is followed by a check,
        /// because the controller can be stopped or cancelled while it is suspended, and every
        /// early exit still calls Complete.
        /// </summary>
        protected sealed override async void OnStart()
        {
            using (var overallMeasurement = StopwatchHelper.Profile("Preload assets"))
            {
                var isLoaded = await TryLoadAssetsAsync();

                // Both a failed load and a controller stopped during the load end the session
                // before any view exists.
                if (!isLoaded || IsControllerDead)
                {
                    Complete(Unit.Nothing);
                    return;
                }

                // The optional downloads are only scheduled here, not awaited, and they stop with
                // StopToken.
                _assetsLoader.ScheduleOptionalResourcesDownload(StopToken);
            }

            await LoadUiConfigAsync();
            if (IsControllerDead) return;

            var minigameViewOperation = await CreateMinigameViewAsync();

            if (minigameViewOperation.IsCancelled)
            {
                Complete(Unit.Nothing);
                return;
            }

            View = minigameViewOperation.Result;
            // Handlers are attached only once View exists; this set must stay in step with the
            // removals in OnStop.
            _boostsManager.BoostActivated += OnBoostActivated;
            _boostsManager.BoostExpired += OnBoostExpired;
            View.CloseButtonClicked += OnCloseButtonClicked;
            View.MinigameShowed += OnMinigameShowed;
            View.MinigameHidden += OnMinigameHidden;
            View.RollButton.HoldOnStarted += OnHoldOnStarted;
            View.RollButton.HoldOnStopped += OnHoldOnStopped;
            View.RulesPageButtonClicked += OnRulesPageButtonClicked;

            EventAggregator.AutoRollStarted.Subscribe(OnAutoRollStarted);
            EventAggregator.AutoRollStopped.Subscribe(OnAutoRollStopped);
            EventAggregator.HideDiceRequested.Fired += OnHideDiceRequestedAsync;

            _diceDispatcher.RollsCountChanged += OnRollCountChanged;

            // Returns only after both the roll loop and the popup task have finished.
            await ShowMinigamePopupAsync();

            Complete(Unit.Nothing);
        }

        protected sealed override void OnStop()
        {
            // If OnStart ended before the view was built, nothing was subscribed, so there is
            // nothing to undo.
            if (View == null) return;

            _boostsManager.BoostActivated -= OnBoostActivated;
            _boostsManager.BoostExpired -= OnBoostExpired;
            View.CloseButtonClicked -= OnCloseButtonClicked;
            View.MinigameShowed -= OnMinigameShowed;
            View.MinigameHidden -= OnMinigameHidden;
            View.RollButton.HoldOnStarted -= OnHoldOnStarted;
            View.RollButton.HoldOnStopped -= OnHoldOnStopped;
            View.RulesPageButtonClicked -= OnRulesPageButtonClicked;
            EventAggregator.AutoRollStarted.Unsubscribe(OnAutoRollStarted);
            EventAggregator.AutoRollStopped.Unsubscribe(OnAutoRollStopped);
            EventAggregator.HideDiceRequested.Fired -= OnHideDiceRequestedAsync;
            _diceDispatcher.RollsCountChanged -= OnRollCountChanged;
            // Disposed last, after all of its events have been detached.
            View.Dispose();
        }

        protected sealed override void OnDispose()
        {
        }

        protected abstract Task LoadUiConfigAsync();
        protected abstract Task ShowMissionMapAsync();
        protected abstract Task<IOperationResult<IMinigameView>> CreateMinigameViewAsync();

        /// <summary>
        /// The booster button is disabled for the whole request and re-enabled when the using scope
        /// exits, including on cancellation. A cancelled purchase returns without triggering any
        /// features.
        /// </summary>
        protected async Task TriggerBoosterPromoAsync()
        {
            using (View.PointsMeter.DisableBoosterButton())
            {
                using (var childContext = ViewContext.CreateChild())
                {
                    var purchaseResult =
                        await _diceCommunicationService.TriggerBoosterAsync(_dataFacade.DiceId, childContext, StopToken);
                    if (purchaseResult.IsCancelled)
                        return;

                    await _featuredTriggeringSystem.TriggerAsync(purchaseResult.Result.Features, this);
                }
            }
        }

        /// <summary>
        /// Rolls and mission progress go to the dispatcher before the animation, and the
        /// side-mission list is cleared so it only reflects this roll. Steps are skipped if the
        /// controller died during the animation.
        /// </summary>
        protected async Task ProcessRollResultAsync(RollDiceModel rollModel)
        {
            _diceDispatcher.UpdateRollsCount(_dataFacade.DiceId, rollModel.Rolls);
            // WidgetDataModel must be non-null here; inactive results never reach this method
            // because the loop returns first.
            _diceDispatcher.UpdateProgress(rollModel.WidgetDataModel.CurrentMissionProgress);
            _dataFacade.SideMissionsUpdatedDuringCurrentRoll.Clear();
            await RollDiceAsync(rollModel);

            if (IsControllerDead) return;

            await ProcessStepsAsync(rollModel);
        }

        /// <summary>
        /// Resets the scheduler and registers every step in order before starting it. For example,
        /// with step A to tile 5 (one pre, two post) and step B to tile 9 (one post), the calls
        /// are: pre-start 5, one pre, post-start 5, two posts, pre-start 9, post-start 9, one post,
        /// and then RunAsync, whose task is returned.
        /// </summary>
        protected Task ProcessStepsAsync(RollDiceModel rollModel)
        {
            StepActionScheduler.Reset();

            for (var i = 0; i < rollModel.Steps.Count; i++)
            {
                var step = rollModel.Steps[i];

                // A new completion source is created for each step and handed to the scheduler;
                // this method never completes it.
                var preActionsCompletionSource = new TaskCompletionSource<Unit>();
                StepActionScheduler.OnPreActionsStarted(step.DestinationTileIndex, preActionsCompletionSource);

                foreach (var preAction in step.PreActions)
                {
                    StepActionScheduler.TryScheduleStepAction(preAction);
                }

                StepActionScheduler.OnPostActionsStarted(step.DestinationTileIndex);

                foreach (var postAction in step.PostActions)
                {
                    StepActionScheduler.TryScheduleStepAction(postAction);
                }
            }

            return StepActionScheduler.RunAsync();
        }

        /// <summary>
        /// The popup path is resolved from the current theme name, and tapping outside the popup
        /// does not close it.
        /// </summary>
        protected async Task ShowRulesPageAsync()
        {
            using (var childContext = ViewContext.CreateChild())
            {
                await _showPopupCommand.CreateAndShowPopupAsync<IDiceRulesPopupView, Unit>(
                    _dicePathResolver.ResolveRulesPopupViewPath(_dataFacade.ThemeName),
                    childContext,
                    StopToken,
                    showingBehavior: ShowingBehaviors.DefaultNoTapOutside,
                    overlaySettings: OverlaySettings.DefaultFadeOverlay);
            }
        }

        /// <summary>
        /// Gates the next roll. Under auto-roll it returns at once, so the loop rolls again with no
        /// input. Otherwise it turns the speed increase off, shows the push arrow if enabled, and
        /// waits for the first click or hold start, or for StopToken.
        /// </summary>
        protected virtual async Task OnReadyToMakeRollAsync()
        {
            if (_dataFacade.IsAutoRoll) return;

            _dataUpdater.SetGameSpeedIncreaseState(false);
            if (_dataFacade.IsPushButtonEnabled)
            {
                View.RollButton.ShowPushArrow();
            }

            await TaskUtils.FromEventSafe(
                e =>
                {
                    View.RollButton.ButtonClicked += e;
                    // A hold start ends the wait too, and it also reaches OnHoldOnStarted, which
                    // starts auto-roll.
                    View.RollButton.HoldOnStarted += e;
                },
                e =>
                {
                    View.RollButton.ButtonClicked -= e;
                    View.RollButton.HoldOnStarted -= e;
                },
                StopToken);

            // Skipped when the wait ended because the controller stopped, since the view may
            // already be disposed.
            if (IsControllerAlive)
            {
                View.RollButton.HidePushArrow();
                _dataUpdater.UpdatePushButton(true);
                // Read again after the wait, because the hold that ended it may have switched
                // auto-roll on.
                if (!_dataFacade.IsAutoRoll)
                {
                    View.RollButton.DisableButton();
                }
            }
        }

        /// <summary>
        /// Undoes the BlockControls call from the loop and re-enables the button for manual play.
        /// The returned task is the hide-dice request, which reaches OnHideDiceRequestedAsync.
        /// </summary>
        protected virtual Task OnRollResultProcessedAsync(RollDiceModel model)
        {
            if (!_dataFacade.IsAutoRoll)
            {
                View.RollButton.EnableButton();
            }

            View.UnblockControls();
            return EventAggregator.HideDiceRequested.Fire();
        }

        protected virtual void OnMinigameShowed()
        {
            _diceAnalytics.ReportOpenGame(_dataFacade.Source);
            // Subscribed only while the minigame is shown; OnMinigameHidden removes it, so
            // repeated show and hide do not stack handlers.
            View.PointsMeter.BoosterPromoClicked += OnBoosterPromoClicked;
        }

        protected virtual void OnMinigameHidden()
        {
            View.PointsMeter.BoosterPromoClicked -= OnBoosterPromoClicked;
        }

        /// <summary>
        /// The rules page and the mission map are passed to the flow with the tutorial's
        /// ShowRuleScreen and ShowMapScreen flags.
        /// </summary>
        protected Task ShowTutorialPopupsAsync()
        {
            return new Flow(StopToken)
                .WithTask(ShowRulesPageAsync, _dataFacade.Tutorial.ShowRuleScreen)
                .WithTask(ShowMissionMapAsync, _dataFacade.Tutorial.ShowMapScreen)
                .Run();
        }

        private void OnDoubleDiceExpired()
        {
            UpdateBoosterBar();
        }

        private void OnDoubleDiceActivated()
        {
            UpdateBoosterBar();
        }

        /// <summary>
        /// Both the activation and the expiry of a DoubleDice boost refresh the bar from the data
        /// facade's current values.
        /// </summary>
        private void UpdateBoosterBar()
        {
            View.PointsMeter.SetBoosterBar(_dataFacade.ShowBoosterPromoIndication,
                _dataFacade.DoubleDiceBoosterExpiration);
        }

        private void OnCloseButtonClicked()
        {
            // The view is closed before the controller completes.
            View.DoClose(Unit.Nothing);
            Complete(Unit.Nothing);
        }

        private void OnHoldOnStarted()
        {
            StartAutoRoll();
        }

        private void OnHoldOnStopped()
        {
            StopAutoRoll();
        }

        /// <summary>
        /// Runs in response to AutoRollStarted: it enables the speed increase and auto-roll state,
        /// hides the arrow and puts the button into hold mode.
        /// </summary>
        private void OnAutoRollStarted()
        {
            _dataUpdater.SetGameSpeedIncreaseState(true);
            _dataUpdater.SetAutoRollState(true);
            View.RollButton.HidePushArrow();
            View.RollButton.StartHoldOn();
        }

        /// <summary>
        /// Clears auto-roll and leaves the button disabled; OnRollResultProcessedAsync enables it
        /// again once the current roll finishes, because IsAutoRoll is then false.
        /// </summary>
        private void OnAutoRollStopped()
        {
            _dataUpdater.SetAutoRollState(false);
            View.RollButton.StopHoldOn();
            View.RollButton.DisableButton();
        }

        /// <summary>
        /// Raised on the aggregator instead of calling OnAutoRollStarted directly; this controller
        /// reacts through its own subscription.
        /// </summary>
        private void StartAutoRoll()
        {
            EventAggregator.AutoRollStarted.Raise();
        }

        private void StopAutoRoll()
        {
            EventAggregator.AutoRollStopped.Raise();
        }

        private async void OnRulesPageButtonClicked()
        {
            await ShowRulesPageAsync();
        }

        /// <summary>
        /// Creates a new throwing-dice view for each roll. If that is cancelled, it returns without
        /// animating, and the caller still goes on to the steps unless the controller died. The
        /// view is stored on View so OnHideDiceRequestedAsync can play its disappear action and
        /// clear it.
        /// </summary>
        private async Task RollDiceAsync(RollDiceModel model)
        {
            var diceViewOperation =
                await MinigameViewsFactory.CreateThrowingDiceViewAsync(_dataFacade.ThemeName, StopToken);

            if (diceViewOperation.IsCancelled) return;

            View.ThrowingDiceView = diceViewOperation.Result;
            await _diceRollAnimator.AnimateAsync(View, model.RollResult, StopToken);
        }

        /// <summary>
        /// One pass per roll for as long as the controller lives. Every branch either ends the
        /// session or reaches OnRollResultProcessedAsync, which unblocks the controls blocked
        /// below.
        /// </summary>
        private async Task RunMinigameCycleAsync()
        {
            while (IsControllerAlive)
            {
                await OnReadyToMakeRollAsync();

                if (IsControllerDead)
                {
                    Complete(Unit.Nothing);
                    return;
                }

                View.BlockControls();
                IOperationResult<RollDiceModel> operationResult;
                using (var childContext = ViewContext.CreateChild())
                {
                    operationResult =
                        await _diceCommunicationService.RollAsync(
                            _dataFacade.CompletionType,
                            _dataFacade.DiceId,
                            _dataFacade.ConfigurationHash,
                            _dataFacade.IsAutoRoll,
                            childContext,
                            StopToken);

                    // A cancelled request completes the session and breaks the loop; the child
                    // context is disposed on the way out.
                    if (operationResult.IsCancelled)
                    {
                        Complete(Unit.Nothing);
                        break;
                    }
                }

                var rollModel = operationResult.Result;
                // An inactive result only triggers its features and ends the session, so its null
                // Steps and WidgetDataModel are never read.
                if (!rollModel.Active)
                {
                    await _featuredTriggeringSystem.TriggerAsync(rollModel.Features, this);
                    Complete(Unit.Nothing);

                    return;
                }

                if (rollModel.IsOutOfRolls)
                {
                    await ProcessOutOfRollsResultAsync(rollModel);
                }
                else
                {
                    // Clears any earlier out-of-dice state before the new widget data is applied.
                    _dataUpdater.SetOutOfDiceState(false);
                    _dataUpdater.UpdateWidgetData(rollModel.WidgetDataModel);
                    await ProcessRollResultAsync(rollModel);

                    // The post-roll handling and the feature trigger are each guarded, because
                    // either earlier await may outlive the controller.
                    if (IsControllerAlive)
                    {
                        await OnRollResultProcessedAsync(rollModel);
                    }

                    if (IsControllerAlive)
                    {
                        await _featuredTriggeringSystem.TriggerAsync(rollModel.Features, this);
                    }
                }
            }
        }

        /// <summary>
        /// Stops auto-roll, then chooses between triggering features and showing the tooltip.
        /// Features run only when the list is non-empty and either there is no tooltip or
        /// OutOfDiceTriggered is false. For example, with a tooltip and OutOfDiceTriggered true,
        /// the tooltip is shown even though features exist.
        /// </summary>
        private async Task ProcessOutOfRollsResultAsync(RollDiceModel rollModel)
        {
            if (_dataFacade.IsAutoRoll)
            {
                EventAggregator.AutoRollStopped.Raise();
            }

            if (!rollModel.Features.IsNullOrEmpty() &&
                (View.OutOfDiceTooltip == null || !_dataFacade.OutOfDiceTriggered))
            {
                _dataUpdater.SetOutOfDiceState(true);
                await ViewContext.ExecuteInChildAsync(c =>
                    _featuredTriggeringSystem.TriggerAsync(rollModel.Features, this, c));
            }
            else
            {
                // With no tooltip and no features, nothing is shown, but the push button is still
                // turned off.
                View.OutOfDiceTooltip?.Show();
                _dataUpdater.UpdatePushButton(false);
            }

            if (IsControllerAlive) await OnRollResultProcessedAsync(rollModel);
        }

        /// <summary>
        /// Shows the minigame full screen with no dim and no tap-outside close. The popup task is
        /// captured in the first flow step, the roll loop runs while the popup is on screen, and
        /// the popup task is awaited last.
        /// </summary>
        private Task ShowMinigamePopupAsync()
        {
            var showingBehavior =
                new GenericShowingBehavior
                {
                    ShowOptions =
                        ShowingBehaviorOptions.NoTapOutside |
                        ShowingBehaviorOptions.NeedsCustomClose |
                        ShowingBehaviorOptions.NoDim |
                        ShowingBehaviorOptions.FullscreenPopup
                };

            Task<OperationResult<Unit>> popupTask = null;

            return new Flow(StopToken)
                .WithVoid(() =>
                {
                    popupTask =
                        _showPopupCommand.ShowPopupAsync<Unit>(View, ViewContext, StopToken,
                            showingBehavior: showingBehavior);
                })
                .WithTask(RunMinigameCycleAsync)
                .WithTask(() => popupTask)

                .Run();
        }

        /// <summary>
        /// Returns true at once if the assets are already loaded. Otherwise it loads them behind a
        /// spinner overlay and returns false on a failed load or an OperationCanceledException;
        /// other exceptions propagate.
        /// </summary>
        private async Task<bool> TryLoadAssetsAsync()
        {
            if (_assetsLoader.AreAssetsLoaded()) return true;

            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                try
                {
                    var downloadSettings = DownloadSettings.Default;
                    var areAssetsLoaded = await _assetsLoader.LoadAssetsAsync(downloadSettings, ViewContext, StopToken);
                    if (!areAssetsLoaded)
                        return false;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Plays the disappear action on the content's frame pulse and then clears the view, so the
        /// next roll creates a new one. Does nothing when no dice view is present.
        /// </summary>
        private async Task OnHideDiceRequestedAsync()
        {
            if (View.ThrowingDiceView != null)
            {
                await View.ThrowingDiceView.GetDisappearAction().StartActionAsync(
                    View.Content.GetFramePulse(),
                    StopToken);
                View.ThrowingDiceView = null;
            }
        }

        private void OnRollCountChanged(int rollsCount)
        {
            // Nothing happens when the count matches the stored value; otherwise both the stored
            // count and the button label are updated.
            if (rollsCount != _dataFacade.RollsCount)
            {
                _dataUpdater.SetRolls(rollsCount);
                View.RollButton.SetRollsCount(rollsCount.ToCommaSeparatedString(), false);
            }
        }

        private void OnBoostExpired(BoostModel obj)
        {
            // Only DoubleDice boosts affect the booster bar; other boost types are ignored.
            if (obj.Type == BoostType.DoubleDice)
            {
                OnDoubleDiceExpired();
            }
        }

        private void OnBoostActivated(BoostModel obj)
        {
            if (obj.Type == BoostType.DoubleDice)
            {
                OnDoubleDiceActivated();
            }
        }

        /// <summary>
        /// An async void event handler, so any exception from the promo task is not returned to the
        /// view that raised the event.
        /// </summary>
        private async void OnBoosterPromoClicked()
        {
            await TriggerBoosterPromoAsync();
        }
    }
}
