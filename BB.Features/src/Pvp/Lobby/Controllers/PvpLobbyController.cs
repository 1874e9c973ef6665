/*
 * Runs the PvP event lobby screen. LoadAsync loads the theme UI config and the lobby view, wires
 * the view's buttons and server data messages to handlers, and adds the view to the canvas. When
 * StartLobbyFlowRequested fires, a chained flow plays the tutorial hint, milestone progress,
 * refunds, featured windows, the expiration timer and the arena animations. Tapping an arena buys
 * it, from the server or from the tutorial model, and then asks for a duel. All event state lives
 * in _dataContext.Event, which these handlers read and change. OnStop undoes the subscriptions
 * LoadAsync made.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Pvp.Commands;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Api;
using BB.Features.Pvp.Core.Communication.Dtos;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Duel;
using BB.Features.Pvp.Lobby.Factories;
using BB.Features.Pvp.Logging;
using BB.Features.Pvp.Rules;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.UI.ShowingBehavior;
using BB.Utils;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne;


namespace BB.Features.Pvp.Lobby.Controllers
{
    internal class PvpLobbyController : ControllerBase
    {
        private readonly IPvpEventLogger _eventLogger;
        private readonly IPvpLobbyViewsFactory _lobbyViewsFactory;
        private readonly PvpEventAggregator _eventAggregator;
        private readonly IPvpDataContext _dataContext;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IPvpShowRulesPopupCommand _showRulesPopupCommand;
        private readonly IPvpCommunicationService _communicationService;
        private readonly IPvpShowMilestoneRewardsPopupCommand _showMilestoneRewardsPopupCommand;
        private readonly IPvpShowEventCompletePopupCommand _showEventCompletePopupCommand;
        private readonly IRewardsHandler _rewardsHandler;
        private readonly IPvpShowRefundPopupCommand _showRefundPopupCommand;
        private readonly IFeaturedTriggeringSystem _featuredTriggeringSystem;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IPvpPathResolver _pathResolver;
        /// <summary>
        /// Invoked once per recompletion popup, so each popup gets its own showing-behaviour
        /// builder.
        /// </summary>
        private readonly Func<PvpShowingBehaviorFactory> _showingBehaviorFactoryFunc;
        private readonly IPvpSetupLobbyViewCommand _setupLobbyViewCommand;
        private readonly IPvpMessagingEventAggregator _messagingEventAggregator;
        private readonly IPvpBuyTicketsCommand _buyTicketsCommand;

        /// <summary>
        /// Stays null until LoadAsync has created the view, and also stays null if the controller
        /// stops before then.
        /// </summary>
        private Views.IPvpLobbyView _lobbyView;
        /// <summary>
        /// Blocks input on the lobby content during the early steps of the start flow. The flow
        /// disposes it, and OnStop disposes it again if the flow was cut short.
        /// </summary>
        private IDisposable _lobbyFlowOverlay;
        /// <summary>
        /// Created in LoadAsync but only started by the start flow. When it stops, the minigame is
        /// asked to close.
        /// </summary>
        private Countdown _expirationCountdown;

        public PvpLobbyController(
            IPvpEventLogger eventLogger,
            IPvpLobbyViewsFactory lobbyViewsFactory,
            PvpEventAggregator eventAggregator,
            IPvpDataContext dataContext,
            IOverlayFactory overlayFactory,
            IPvpShowRulesPopupCommand showRulesPopupCommand,
            IPvpCommunicationService communicationService,
            IPvpShowMilestoneRewardsPopupCommand showMilestoneRewardsPopupCommand,
            IPvpShowEventCompletePopupCommand showEventCompletePopupCommand,
            IRewardsHandler rewardsHandler,
            IPvpShowRefundPopupCommand showRefundPopupCommand,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            IShowPopupCommand showPopupCommand,
            IPvpPathResolver pathResolver,
            Func<PvpShowingBehaviorFactory> showingBehaviorFactoryFunc,
            IPvpSetupLobbyViewCommand setupLobbyViewCommand,
            IPvpMessagingEventAggregator messagingEventAggregator,
            IPvpBuyTicketsCommand buyTicketsCommand)
        {
            _eventLogger = eventLogger;
            _lobbyViewsFactory = lobbyViewsFactory;
            _eventAggregator = eventAggregator;
            _dataContext = dataContext;
            _overlayFactory = overlayFactory;
            _showRulesPopupCommand = showRulesPopupCommand;
            _communicationService = communicationService;
            _showMilestoneRewardsPopupCommand = showMilestoneRewardsPopupCommand;
            _showEventCompletePopupCommand = showEventCompletePopupCommand;
            _rewardsHandler = rewardsHandler;
            _showRefundPopupCommand = showRefundPopupCommand;
            _featuredTriggeringSystem = featuredTriggeringSystem;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _showingBehaviorFactoryFunc = showingBehaviorFactoryFunc;
            _setupLobbyViewCommand = setupLobbyViewCommand;
            _messagingEventAggregator = messagingEventAggregator;
            _buyTicketsCommand = buyTicketsCommand;
        }

        public override bool HasFastInitialization => true;

        public async Task LoadAsync()
        {
            // The config is stored on the shared data context before the view exists, because
            // later calls such as ShowTutorialIndicationAsync read its tutorial fade settings from
            // there.
            _dataContext.LobbyUiConfig = await _lobbyViewsFactory.LoadConfigAsync(_dataContext.Event.ThemeName, StopToken);

            // The controller can be stopped while the config loads. Continuing would create a view
            // that nothing tears down.
            if (IsControllerDead)
            {
                return;
            }

            var lobbyView = await _lobbyViewsFactory.CreateLobbyViewAsync(StopToken);

            if (lobbyView.IsCancelled)
            {
                // A view creation that did not finish is reported to parent controllers as a PvP
                // error event with a fixed code.
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Failed to create lobby view"));
                return;
            }

            _lobbyView = lobbyView.Result;

            // The view has not been added to the canvas yet, so the only cleanup needed is
            // disposing it.
            if (IsControllerDead)
            {
                _lobbyView.Dispose();
                return;
            }
                
            // Subscriptions are made only once the view exists, and OnStop removes them only when
            // _lobbyView is set.
            _messagingEventAggregator.UpdatedDataMessageReceived += OnDataUpdated;
            _lobbyView.CloseButtonClicked += OnCloseButtonClicked;
            _lobbyView.RulesButtonClicked += OnRulesButtonClicked;
            _lobbyView.FindOpponentButtonClicked += OnFindOpponentButtonClicked;
            _lobbyView.BalanceComponent.BalanceButtonClicked += OnBalanceButtonClicked;
            _eventAggregator.StartLobbyFlowRequested.Subscribe(OnStartLobbyFlowRequested);
            // The countdown ticks on the view's frame pulse and is not started here.
            // StartExpirationTimer starts it later in the start flow.
            _expirationCountdown = new Countdown(_lobbyView.FramePulse, 1000f, 1000f);
            Canvas.AddChild(_lobbyView);
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Unlocks the lobby when the controller starts, so the first arena tap can go through
            // the purchase branch of OnFindOpponentButtonClicked.
            _dataContext.Event.LockLobby(false);
        }

        protected override void OnStop()
        {
            // Teardown is written to work even if LoadAsync returned early: each disposable goes
            // through DisposeIfNotNull or a null check.
            _eventAggregator.StartLobbyFlowRequested.Unsubscribe(OnStartLobbyFlowRequested);
            StopExpirationTimer();
            _expirationCountdown.DisposeIfNotNull();
            _lobbyFlowOverlay.DisposeIfNotNull();

            // The view handlers and the data-message handler were attached only after the view was
            // assigned, so they are removed only in that case.
            if (_lobbyView != null)
            {
                _lobbyView.CloseButtonClicked -= OnCloseButtonClicked;
                _lobbyView.RulesButtonClicked -= OnRulesButtonClicked;
                _lobbyView.FindOpponentButtonClicked -= OnFindOpponentButtonClicked;
                _lobbyView.BalanceComponent.BalanceButtonClicked -= OnBalanceButtonClicked;

                _messagingEventAggregator.UpdatedDataMessageReceived -= OnDataUpdated;
                Canvas.RemoveChild(_lobbyView);
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnCloseButtonClicked()
        {
            _eventAggregator.CloseMinigameRequested.Raise();
        }

        /// <summary>
        /// The invisible overlay blocks taps while the ticket purchase runs. The using block
        /// removes it when the await ends, whether the command finishes or throws.
        /// </summary>
        private async void OnBalanceButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await _buyTicketsCommand.ExecuteAsync(this, StopToken);
            }
        }

        private async void OnRulesButtonClicked()
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                await ShowRulesPopupAsync();
            }
        }

        /// <summary>
        /// Only the ticket count in the message is used. A message without it leaves the balance
        /// alone. The model is updated first and the view second, so both show the same number.
        /// </summary>
        private void OnDataUpdated(PvpUpdatedDataDto dto)
        {
            if (dto.ticketsCount.HasValue)
            {
                _dataContext.Event.UpdateBalance(dto.ticketsCount.Value);
                _lobbyView.BalanceComponent.SetBalance(dto.ticketsCount.Value);
            }
        }

        /// <summary>
        /// The index comes from the view. An index with no arena ends the tap without any feedback.
        /// </summary>
        private async void OnFindOpponentButtonClicked(int arenaIndex)
        {
            if (!_dataContext.Event.TryGetArenaByIndex(arenaIndex, out var arena))
            {
                return;
            }

            var arenaId = arena.Id;

            // Only an opened arena in an unlocked lobby is bought. A closed arena, or any tap
            // while a purchase is running, goes to the locked-tooltip branch.
            if (arena.IsOpened && !_dataContext.Event.IsLobbyLocked)
            {
                // The logger returns a disposable scope that covers the whole purchase, including
                // the early returns.
                using (_eventLogger.LogPurchaseArena(arenaId))
                {
                    // Locking before the await makes other taps fall into the else branch until
                    // the purchase resolves.
                    _dataContext.Event.LockLobby(true);

                    var result = await PurchaseArenaAsync(arenaId);

                    // A purchase that was cancelled, or a controller that died during the await,
                    // unlocks the lobby and reports a PvP error that includes the arena id.
                    if (IsControllerDead || result.IsCancelled)
                    {
                        _dataContext.Event.LockLobby(false);
                        DispatchBubblingEvent(new PvpErrorEvent(113006, $"Failed to purchase arena (ID={ arenaId })"));
                        return;
                    }

                    var arenaPurchasedResult = result.Result;

                    // NotEnoughPoints is the only status handled as a failure. The response is
                    // then the inactive model that carries the missing points and the features to
                    // offer.
                    if (arenaPurchasedResult.Status == PvpGameStatus.NotEnoughPoints)
                    {
                        _dataContext.Event.LockLobby(false);
                        await ProcessUnsuccessfulStatusAsync(arenaIndex, (InactivePvpArenaPurchaseModel)arenaPurchasedResult);
                        return;
                    }

                    // Any other status is treated as a completed purchase. The duel is created
                    // from its matching and multiplier, and the local balance takes the server's
                    // new balance.
                    var purchase = (PvpArenaPurchaseModel)arenaPurchasedResult;
                    _dataContext.Event.CreateDuel(purchase.Matching, purchase.Multiplier);
                    _dataContext.Event.UpdateBalance(purchase.Balance);
                }

                // The expiration timer is stopped before the duel starts, so the end of the event
                // cannot close the minigame in the middle of a duel.
                StopExpirationTimer();
                _eventAggregator.StartDuelRequested.Raise();
            }
            else
            {
                // Shows how much progress is still needed. For example, ProgressToUnlock 500 with
                // CurrentProgress 320 gives 180.
                var progressToUnlockArena = arena.ProgressToUnlock - _dataContext.Event.Progress.CurrentProgress;
                _lobbyView.ToggleArenaLockedTooltip(arenaIndex, progressToUnlockArena);
            }
        }

        private async void OnStartLobbyFlowRequested()
        {
            // Both flags are read before the flow runs, because later steps change this state:
            // ShowRecompletePopupAsync recompletes the event, and refunds can set recompletion
            // data. ShowTutorial and OpenFeaturesShown are also read once, when the flow is built.
            // IsExpired is a lambda, so it is checked only when its step is reached.
            var hasCurrentRecompleteModel = _dataContext.Event.RecompleteModel != null;
            var hasProgressUpdate = _dataContext.Event.CurrentDuel?.ProgressUpdate != null;

            // The overlay covers the tutorial, progress and refund steps, and is removed before
            // featured windows open. After an expiry check the timer starts. Then the
            // recompletion, initial and idle animations run. The initial animation is skipped
            // after a progress update because ShowProgressUpdateAsync has already animated the
            // bar.
            await new Flow(StopToken, $"{ nameof(PvpLobbyController) } StartingFlow")
                .WithVoid(() => _lobbyFlowOverlay = _overlayFactory.Show(_lobbyView.Content, OverlaySettings.InvisibleOverlay))
                .WithVoid(_eventLogger.LogLobbyOpened)
                .WithTask(ShowTutorialIndicationAsync, _dataContext.Event.ShowTutorial)
                .WithTask(ShowProgressUpdateAsync, hasProgressUpdate)
                .WithTask(ProcessRefundsAsync)
                .WithVoid(() => _lobbyFlowOverlay.Dispose())
                .WithTask(TriggerOpenFeaturesAsync, !_dataContext.Event.OpenFeaturesShown)
                .WithVoid(() => _eventAggregator.CloseMinigameRequested.Raise(), () => _dataContext.Event.IsExpired)
                .WithVoid(StartExpirationTimer)
                .WithTask(RunRecompletionAnimationAsync, hasCurrentRecompleteModel)
                .WithTask(RunInitialAnimationAsync, !hasProgressUpdate)
                .WithVoid(ShowLastMilestoneRewardsTooltip)
                .WithVoid(RunIdleAnimation)
                .Run();
        }

        /// <summary>
        /// Shows the tutorial tooltip with the fade and duration from the config that LoadAsync
        /// stored.
        /// </summary>
        private Task ShowTutorialIndicationAsync() =>
            _lobbyView.ShowTutorialTooltipAsync(
                _dataContext.LobbyUiConfig.TutorialFade,
                _dataContext.LobbyUiConfig.TutorialFadeDurationMs,
                StopToken);

        /// <summary>
        /// The rules popup runs in a child view context. Only a completed result that asks to
        /// replay the tutorial has any effect.
        /// </summary>
        private async Task ShowRulesPopupAsync()
        {
            var rulesPopupResult = await ViewContext.ExecuteInChildAsync(
                childViewContext => _showRulesPopupCommand.ExecuteAsync(childViewContext, StopToken));

            if (rulesPopupResult.IsCompleted && rulesPopupResult.Result == PvpRulesPopupResult.ReplayTutorial)
            {
                // The tutorial replays by marking it on the event and then simulating a tap on
                // arena 0, which goes through the normal purchase path with the tutorial model.
                _dataContext.Event.ReplayTutorial();
                OnFindOpponentButtonClicked(0);
            }
        }

        private Task CompleteMilestoneAsync(PvpCompletedMilestoneModel completedMilestone)
        {
            var eventProgress = _dataContext.Event.Progress;
            // The start value is read before CompleteMilestone changes the progress, so the bar
            // animates from old to new. For example, it moves from 320 to whatever value
            // CurrentProgress has after completion.
            var startProgress = eventProgress.CurrentProgress;

            _dataContext.Event.Progress.CompleteMilestone(completedMilestone.Id);

            // The bar animation runs first, and the milestone's rewards are collected after it.
            return new Flow(StopToken, $"{ nameof(CompleteMilestoneAsync) }Flow")
                .WithTask(
                    () => _lobbyView.ProgressComponent.UpdateProgressAsync(
                        startProgress,
                        eventProgress.CurrentProgress,
                        eventProgress.TotalProgress,
                        StopToken))
                .WithTask(() => CollectMilestoneRewardsAsync(completedMilestone))
                .Run();
        }

        private Task CollectMilestoneRewardsAsync(PvpCompletedMilestoneModel completedMilestone)
        {
            var flow = new Flow(StopToken, $"{ nameof(CollectMilestoneRewardsAsync) }Flow");

            // A milestone that unlocks an arena hands out an arena key and unlocks it. Any other
            // milestone plays the plain reward collection on the progress bar.
            if (completedMilestone.UnlockedArenaId.HasValue)
            {
                flow.WithTask(() => UnlockArenaAsync(completedMilestone.Id, completedMilestone.UnlockedArenaId.Value));
            }
            else
            {
                flow.WithTask(() => _lobbyView.ProgressComponent.CollectRewardsAsync(completedMilestone.Id));
            }

            // Skin rewards open a popup. The event's last milestone gets the event-complete popup,
            // and any other milestone gets the milestone-rewards popup.
            if (completedMilestone.RewardSkins.Length != 0)
            {
                if (_dataContext.Event.IsLastMilestone(completedMilestone))
                {
                    flow.WithTask(() =>
                        ViewContext.ExecuteInChildAsync(childViewContext =>
                            _showEventCompletePopupCommand.ExecuteAsync(
                                completedMilestone,
                                childViewContext,
                                StopToken)));
                }
                else
                {
                    flow.WithTask(() =>
                        ViewContext.ExecuteInChildAsync(childViewContext =>
                            _showMilestoneRewardsPopupCommand.ExecuteAsync(
                                completedMilestone,
                                childViewContext,
                                StopToken)));
                }
            }

            // Processed rewards go to the rewards handler with the PvP settings, after any popup,
            // in a child view context.
            if (completedMilestone.ProcessedRewards.Length != 0)
            {
                flow.WithTask(() =>
                    ViewContext.ExecuteInChildAsync(childViewContext =>
                        _rewardsHandler.HandleAsync(this, completedMilestone.ProcessedRewards, RewardsHandlerSettings.PvpRewardsHandlerSettings, childViewContext)));
            }

            return flow.Run();
        }

        private Task ShowProgressUpdateAsync()
        {
            // Each completed milestone from the current duel's update is chained in list order, so
            // each one's progress and reward animations play after the previous one's.
            var flow = new Flow(StopToken, nameof(ShowProgressUpdateAsync));

            foreach (var completedMilestone in _dataContext.Event.CurrentDuel.ProgressUpdate.CompletedMilestones)
            {
                flow.WithTask(() => CompleteMilestoneAsync(completedMilestone));
            }

            // When the event is being recompleted, the recompletion popup rebuilds the lobby.
            // Otherwise the bar is simply moved to the update's new value.
            if (_dataContext.Event.RecompleteModel != null)
            {
                flow.WithTask(ShowRecompletePopupAsync);
            }
            else
            {
                flow.WithTask(() => UpdateProgressAsync(_dataContext.Event.CurrentDuel.ProgressUpdate));
            }

            return flow.Run();
        }

        private Task RunRecompletionAnimationAsync()
        {
            // The round badge animates first, then each arena paytable one after another. Last,
            // the progress bar and the milestone animations are started together as one parallel
            // step.
            return new Flow(StopToken, $"{ nameof(RunRecompletionAnimationAsync) }Flow")
                .WithTask(() => _lobbyView.ProgressComponent.AnimateRoundBadgeAsync(_dataContext.Event.Progress.RoundNumber))
                .WithTask(AnimatePaytablesUpdateAsync)
                .WithTasks(() => new[]
                {
                    _lobbyView.ProgressComponent.AnimateProgressBarUpdateAsync(),
                    PlayMilestonesUpdateAnimationsAsync(),
                })
                .Run();
        }

        private Task TriggerOpenFeaturesAsync()
        {
            // The shown flag is set before the check, so featured windows are marked as shown even
            // when the tutorial suppresses them.
            _dataContext.Event.SetOpenFeaturesShown();

            if (!_dataContext.Event.ShowTutorial)
            {
                return ViewContext.ExecuteInChildAsync(
                    childContext => _featuredTriggeringSystem.TriggerAsync(
                        _dataContext.Event.EventOpenedFeatures,
                        this,
                        childContext));
            }

            return Task.CompletedTask;
        }

        private async Task ShowRecompletePopupAsync()
        {
            // The child view context is disposed once the popup is finished.
            using (var viewContext = ViewContext.CreateChild())
            {
                var showingBehavior = _showingBehaviorFactoryFunc.Invoke()
                    .SetupDefaultSettings()
                    .Setup(PvpShowingBehaviorUtils.SetupFadeInOut)
                    .WithShownCallback(UpdateLobbyViewAsync)
                    .Create();

                await _showPopupCommand.CreateAndShowPopupAsync<Views.IPvpEventRecompletePopupView, Unit>(
                    _pathResolver.ResolveEventRecompletePopupViewPath(_dataContext.Event.ThemeName),
                    viewContext,
                    StopToken,
                    showingBehavior: showingBehavior);
            }
        }

        private Task UpdateLobbyViewAsync()
        {
            // The data context is recompleted first, so the setup command builds the view from the
            // new round's event data.
            _dataContext.RecompleteEvent();
            return _setupLobbyViewCommand.ExecuteAsync(_dataContext.Event, _lobbyView, recompleteEventFlow: true, StopToken);
        }

        private async Task AnimatePaytablesUpdateAsync()
        {
            // The index moves in step with the Arenas list. An arena without a paytable component
            // in the view is skipped, and the enumeration is bounded by the stop token.
            var index = 0;
            foreach (var arena in _dataContext.Event.Arenas.UntilNotCancelled(StopToken))
            {
                await (_lobbyView.TryGetArenaPaytableComponent(index++, out var paytableComponent)
                    ? paytableComponent.AnimateUpdateAsync()
                    : Task.CompletedTask);
            }
        }

        private async Task PlayMilestonesUpdateAnimationsAsync()
        {
            // Each milestone that is not yet completed animates in list order. The last milestone
            // is flagged so the view can animate it differently.
            var lastMilestone = _dataContext.Event.Progress.LastMilestone;

            foreach (var milestone in _dataContext.Event.Progress.Milestones.Where(m => !m.IsCompleted).UntilNotCancelled(StopToken))
            {
                await _lobbyView.ProgressComponent.AnimateMilestoneUpdateAsync(milestone.Id, milestone == lastMilestone);
            }
        }

        private Task UnlockArenaAsync(int milestoneId, int arenaId)
        {
            // An arena id that the event cannot find makes the milestone do nothing here: no
            // unlock and no key animation.
            if (!_dataContext.Event.TryGetArenaIndexById(arenaId, out var arenaIndex))
            {
                return Task.CompletedTask;
            }

            // The model unlocks the arena before the key-collection and arena-unlock animations
            // play.
            _dataContext.Event.UnlockArena(arenaId);

            return new Flow(StopToken, nameof(UnlockArenaAsync))
                .WithTask(() => _lobbyView.ProgressComponent.CollectArenaKeyAsync(milestoneId))
                .WithTask(() => _lobbyView.UnlockArenaAsync(arenaIndex))
                .Run();
        }

        private Task RunInitialAnimationAsync()
        {
            var flow = new Flow(StopToken, nameof(RunInitialAnimationAsync));

            // The start animation plays on the last unlocked arena only when its index can be
            // found. The bar and milestone animations run in either case.
            if (_dataContext.Event.TryGetArenaIndexById(_dataContext.Event.LastUnlockedArena.Id, out var arenaIndex))
            {
                flow.WithTask(() => _lobbyView.RunStartAnimationAsync(arenaIndex));
            }

            flow.WithTasks(() =>
                new[]
                {
                    _lobbyView.ProgressComponent.AnimateProgressBarUpdateAsync(),
                    PlayMilestonesUpdateAnimationsAsync()
                });

            return flow.Run();
        }

        private void RunIdleAnimation()
        {
            // Same lookup as RunInitialAnimationAsync. Without an index, no idle animation starts.
            if (_dataContext.Event.TryGetArenaIndexById(_dataContext.Event.LastUnlockedArena.Id, out var arenaIndex))
            {
                _lobbyView.RunIdleAnimation(arenaIndex);
            }
        }

        private Task UpdateProgressAsync(PvpProgressUpdateModel progressUpdate)
        {
            var progress = _dataContext.Event.Progress;
            var oldValue = progress.CurrentProgress;
            // The model is set to the new value before the animation starts. For example, an old
            // value of 320 and NewValue 410 animate from 320 to 410 against TotalProgress.
            progress.CurrentProgress = progressUpdate.NewValue;
            return _lobbyView.ProgressComponent.UpdateProgressAsync(oldValue, progress.CurrentProgress, progress.TotalProgress, StopToken);
        }

        private void ShowLastMilestoneRewardsTooltip()
        {
            // Shows the rewards tooltip of the event's last milestone. This is the last step of
            // the start flow.
            var lastMilestoneId = _dataContext.Event.Progress.LastMilestone.Id;
            _lobbyView.ProgressComponent.ShowMilestoneRewardsTooltip(lastMilestoneId);
        }

        private async Task ProcessRefundsAsync()
        {
            // Refunds come from two places: game ids whose results must be fetched from the server
            // one at a time, and refund results already held by the event.
            if (!_dataContext.Event.RefundGameIds.IsNullOrEmpty())
            {
                foreach (var gameId in _dataContext.Event.RefundGameIds)
                {
                    var refundResult = await GetRefundAsync(gameId);

                    // A fetch that was cancelled, a dead controller, or a result with no rewards
                    // ends the whole method. This also skips MarkRefundsAsProcessed.
                    if (refundResult.IsCancelled || IsControllerDead || !refundResult.Result.HasRewards)
                    {
                        return;
                    }

                    await ProcessRefundAsync(refundResult.Result);

                    if (IsControllerDead)
                    {
                        return;
                    }
                }
            }

            if (!_dataContext.Event.Refunds.IsNullOrEmpty())
            {
                foreach (var refund in _dataContext.Event.Refunds)
                {
                    await ProcessRefundAsync(refund);

                    if (IsControllerDead)
                    {
                        return;
                    }
                }
            }

            // Reached only when every fetched and stored refund has been handled without an early
            // return.
            _dataContext.Event.MarkRefundsAsProcessed();
        }

        private Task ProcessRefundAsync(PvpDuelResultsModel duelResultsModel)
        {
            var flow = new Flow(StopToken, nameof(ProcessRefundAsync));

            // The refund popup shows the duel's skins and processed rewards over the lobby view,
            // before any milestone work.
            flow.WithTask(() => _showRefundPopupCommand.ExecuteAsync(
                    this,
                    _lobbyView,
                    duelResultsModel.RewardSkins,
                    duelResultsModel.ProcessedRewards,
                    StopToken));

            if (duelResultsModel.ProgressUpdate != null)
            {
                // Milestones completed by the refunded duel are played in order, like those after
                // a normal duel.
                foreach (var completedMilestone in duelResultsModel.ProgressUpdate.CompletedMilestones)
                {
                    flow.WithTask(() => CompleteMilestoneAsync(completedMilestone));
                }
            }

            // Recompletion data is applied to the event before the recompletion popup, so
            // UpdateLobbyViewAsync rebuilds the lobby from the refunded state.
            if (duelResultsModel.RecompletionData != null)
            {
                flow.WithVoid(() => _dataContext.Event.ProcessRefund(duelResultsModel));
                flow.WithTask(ShowRecompletePopupAsync);
            }

            // The final progress-bar update is added only when the duel carries a progress update,
            // because UpdateProgressAsync reads its NewValue.
            return flow.WithTask(
                    () => UpdateProgressAsync(duelResultsModel.ProgressUpdate),
                    () => duelResultsModel.ProgressUpdate != null)
                .Run();
        }

        private async Task<IOperationResult<PvpDuelResultsModel>> GetRefundAsync(string gameId)
        {
            // The spinner overlay stays up for the whole server call and is removed when the
            // result returns or the call throws.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                return await _communicationService.ProcessDuelResultsAsync(_dataContext.Id, gameId, StopToken);
            }
        }

        private async Task<IOperationResult<PvpArenaPurchaseModelBase>> PurchaseArenaAsync(int arenaId)
        {
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                // During the tutorial no request is sent: the event's tutorial model is wrapped as
                // a completed result. The spinner still shows briefly.
                return _dataContext.Event.ShowTutorial
                    ? new OperationResult<PvpArenaPurchaseModelBase>(_dataContext.Event.TutorialModel)
                    : await _communicationService.PurchaseArenaAsync(_dataContext.Id, arenaId, StopToken);
            }
        }

        private async Task ProcessUnsuccessfulStatusAsync(int arenaIndex, InactivePvpArenaPurchaseModel response)
        {
            bool shouldShowTooltip;

            // With no features to offer, the not-enough-points tooltip is shown right away.
            if (response.Features.IsNullOrEmpty())
            {
                shouldShowTooltip = true;
            }
            else
            {
                var shouldShowFeaturedWindow = await ViewContext.ExecuteInChildAsync(
                    childContext => _featuredTriggeringSystem.TriggerAsync(
                        response.Features,
                        this,
                        childContext));

                // When a featured window was shown, the tooltip is skipped so the two do not
                // stack.
                shouldShowTooltip = !shouldShowFeaturedWindow;
            }

            if (shouldShowTooltip)
            {
                _lobbyView.ToggleNotEnoughPointsTooltip(arenaIndex, response.MissingPoints);
            }
        }

        private void StartExpirationTimer()
        {
            // The handler is attached right before the countdown starts toward the event end date.
            _expirationCountdown.Stopped += OnExpirationCountdownStopped;
            _expirationCountdown.Start(_dataContext.Event.EndDate);
        }

        private void OnExpirationCountdownStopped(TimeSpan _)
        {
            // Detaching first makes the handler fire only once per start, and StopExpirationTimer
            // can detach it safely again.
            _expirationCountdown.Stopped -= OnExpirationCountdownStopped;

            _eventAggregator.CloseMinigameRequested.Raise();
        }

        /// <summary>
        /// This can be called before LoadAsync created the countdown, for example from OnStop.
        /// Detaching before Stop keeps a manual stop from closing the minigame.
        /// </summary>
        private void StopExpirationTimer()
        {
            if (_expirationCountdown != null)
            {
                _expirationCountdown.Stopped -= OnExpirationCountdownStopped;
                _expirationCountdown.Stop();
            }
        }
    }
}
