/*
 * Runs a kick-at-the-goal mini game inside a bingo room. It loads the current tier's view behind a
 * spinner, builds the gates, ball, goalkeeper, progress bar and boost timer units over it, then
 * loops kicks until the model reports none left. Each kick aims, asks the server for the result,
 * updates the mini game model and the shared summary model, and plays the kick animations in
 * parallel. When a score finishes one or more tiers, the game shows a win popup and swaps in the
 * next tier's view and units. At the end it requests city module updates while a summary popup or
 * a closing delay runs, and after every await it stops as soon as the game is dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Analytics;
using BB.Bingo.RoomModules.WomenSoccer.Common.Communication.Service;
using BB.Bingo.RoomModules.WomenSoccer.Common.Models;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Units;
using BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views;
using BB.Bingo.Common.Exception;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.Room.Common.Promo;
using Core.Utils;
using BB.Controllers;
using BB.Utils;
using BB.Commands;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame
{
    /// <summary>
    /// Mini game controller that drives the kick loop over a WomenSoccerMiniGameModel and an
    /// IWomenSoccerMiniGameSceneView, adding tiers, units and popups on top of the shared base
    /// flow.
    /// </summary>
    internal class WomenSoccerMiniGame
        : BingoMiniGameBase<IWomenSoccerMiniGameSceneView, WomenSoccerMiniGameModel>
    {
        /// <summary>
        /// Set when the mini game starts together with the room. It enables the entry disconnection
        /// popup and allows the summary popup at the end.
        /// </summary>
        private readonly bool _isTriggeredOnRoomStart;

        private readonly WomenSoccerConfig _config;
        /// <summary>
        /// Reward summary taken from the info provider rather than created here. Each kick appends
        /// the rewards of completed milestones to it, and the end-of-game summary popup reads it.
        /// </summary>
        private readonly WomenSoccerSummaryModel _summaryModel;

        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IWomenSoccerCommunicationService _womenSoccerCommunicationService;
        private readonly IWomenSoccerDataConverter _womenSoccerDataConverter;
        private readonly IWomenSoccerInfoProvider _womenSoccerInfoProvider;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly IWomenSoccerUnitsFactory _womenSoccerUnitsFactory;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IWomenSoccerAnalytics _womenSoccerAnalytics;
        private readonly BingoEventAggregator _bingoEventAggregator;

        /// <summary>
        /// Units bound to the currently loaded tier view. InitializeUnits recreates them for each
        /// tier, and DeinitializeUnits clears them when a tier is unloaded or the game is disposed.
        /// </summary>
        private IWomenSoccerGoalGatesUnit _goalGatesUnit;
        private IWomenSoccerBallKickUnit _ballKickUnit;
        private IWomenSoccerGoalkeeperUnit _goalkeeperUnit;
        private IWomenSoccerProgressBarUnit _progressBarUnit;
        private IWomenSoccerBoostTimerUnit _boostTimerUnit;

        /// <summary>
        /// One-shot flag that makes the next KickAsync keep the current targets. It is set after
        /// boost target values have been animated onto the gates, so a plain InitTargets call does
        /// not overwrite them.
        /// </summary>
        private bool _skipTargetsInitialization;

        /// <summary>
        /// Number of consecutive kicks whose aim was auto-selected. A manual aim resets it to zero,
        /// and reaching the tooltip limit forces auto-select on the next kick.
        /// </summary>
        private int _sequentialAutoShotsCount;
        /// <summary>
        /// Number of completed kicks in this session. Zero means the next kick is the first one,
        /// which is the only case that sends the shot tooltip impression.
        /// </summary>
        private int _shotsCount;

        public WomenSoccerMiniGame(
            IWomenSoccerCommunicationService womenSoccerCommunicationService,
            IWomenSoccerDataConverter womenSoccerDataConverter,
            IWomenSoccerInfoProvider womenSoccerInfoProvider,
            IWomenSoccerViewsFactory womenSoccerViewsFactory,
            IWomenSoccerUnitsFactory womenSoccerUnitsFactory,
            IOverlayFactory overlayFactory,
            IWomenSoccerAnalytics womenSoccerAnalytics,
            BingoEventAggregator bingoEventAggregator,
            Func<IPromosManager> roundPromosManagerCreateFunc,
            IMiniGamePromoViewFactory promoTimerViewFactory,
            IShowPopupCommand showPopupCommand,
            bool isTriggeredOnRoomStart,
            WomenSoccerMiniGameModel model,
            IWomenSoccerMiniGameSceneView sceneView,
            WomenSoccerConfig config,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ControllerBase controller
            ) : base(
            model,
            sceneView,
            roundPromosManagerCreateFunc,
            promoTimerViewFactory,
            controller
            )
        {
            _womenSoccerCommunicationService = womenSoccerCommunicationService;
            _womenSoccerDataConverter = womenSoccerDataConverter;
            _womenSoccerInfoProvider = womenSoccerInfoProvider;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _womenSoccerUnitsFactory = womenSoccerUnitsFactory;
            _overlayFactory = overlayFactory;
            _womenSoccerAnalytics = womenSoccerAnalytics;
            _bingoEventAggregator = bingoEventAggregator;
            _showPopupCommand = showPopupCommand;
            _isTriggeredOnRoomStart = isTriggeredOnRoomStart;

            _config = config;
            // Only the summary model is read from the info provider here. The disconnection popup
            // settings are read from it later, when that popup is shown.
            _summaryModel = womenSoccerInfoProvider.SummaryModel;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
        }

        /// <summary>
        /// Orders this mini game against the other round mini games.
        /// </summary>
        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.WomenSoccer;

        public override async Task OnShowingAsync(CancellationToken token)
        {
            await base.OnShowingAsync(token);

            if (IsGameDead)
            {
                return;
            }

            // The spinner covers the tier resource load and is removed when the using block exits,
            // even if LoadTierAsync throws.
            using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.SpinnerOverlay))
            {
                await LoadTierAsync(MiniGameModel.CurrentTier);
            }
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            // The base flow runs first, and the game may already be dead when it returns.
            await base.PlayGameAsync(token);

            if (IsGameDead)
            {
                return;
            }

            try
            {
                // On room start, the player first sees how many kicks are left before any tutorial
                // or kicking begins.
                if (_isTriggeredOnRoomStart)
                {
                    await ShowDisconnectionPopupAsync();

                    if (IsGameDead)
                    {
                        return;
                    }
                }

                if (MiniGameModel.TutorialPopup.Enabled)
                {
                    await ShowTutorialPopupAsync(token);
                }

                if (IsGameDead)
                {
                    return;
                }

                // The tier was loaded with boost off, so boost target values are animated onto the
                // gates here before the first kick.
                if (MiniGameModel.IsBoostActive)
                {
                    await _goalGatesUnit.ShowBoostTargetValuesAnimatedAsync(StopToken);

                    if (IsGameDead)
                    {
                        return;
                    }
                }

                // The targets are already in place from LoadTierAsync or the boost animation, so
                // the first kick must not re-initialise them.
                _skipTargetsInitialization = true;

                if (IsGameDead)
                {
                    return;
                }

                // KicksLeft is replaced from each server result inside KickAsync, so the loop ends
                // when the server reports zero. A null kickResult only occurs after the game has
                // died, and the IsGameDead check returns before that value is used.
                while (MiniGameModel.KicksLeft > 0)
                {
                    var kickResult = await KickAsync(token);

                    if (IsGameDead)
                    {
                        return;
                    }

                    // Only scoring kicks can finish tiers, so tier transitions are handled only
                    // for them.
                    if (kickResult.Scored)
                    {
                        await ProcessAffectedTiersAsync(kickResult.AffectedTiers, token);

                        if (IsGameDead)
                        {
                            return;
                        }
                    }
                }

                // The city update request starts here without being awaited, so it runs while the
                // summary popup or closing delay plays.
                var processCheckUpdateTask = ProcessCityCheckUpdateAsync();

                // The summary popup replaces the plain delay only when the game started with the
                // room and at least one reward was collected. Otherwise the game waits
                // EndMiniGameDelayMs on the view's frame pulse.
                await (_isTriggeredOnRoomStart && _summaryModel.RewardsToDispatch.Any()
                    ? ShowSummaryPopupAsync()
                    : MonosyneTimer.WaitSafeAsync(_config.EndMiniGameDelayMs, MiniGameView.FramePulse, token));

                // The city update is awaited behind a spinner only while the game is alive. Its
                // exceptions, such as a cancelled response, surface here and are caught below.
                if (IsGameAlive)
                {
                    using (_overlayFactory.Show(Controller.ViewContext, OverlaySettings.SpinnerOverlay))
                    {
                        await processCheckUpdateTask;
                    }
                }
            }
            catch (BingoGameException e)
            {
                // Game exceptions from loading, kicking or city updates are reported as a room
                // error instead of escaping PlayGameAsync.
                _bingoEventAggregator.Room.RoomError.Raise(e);
            }
        }

        public override void Dispose()
        {
            // Units are released before the base disposal runs.
            DeinitializeUnits();
            base.Dispose();
        }

        /// <summary>
        /// Walks the affected tiers from index 0 for as long as the current entry is finished, so a
        /// finished entry is expected to be followed by the next tier. For example, with [tier 1
        /// finished, tier 2 not finished with WonPoints 40], one pass shows tier 1's win popup,
        /// loads tier 2, animates tier 2's progress from PreviousPoints to CurrentPoints, and stops
        /// because tier 2 is unfinished.
        /// </summary>
        private async Task ProcessAffectedTiersAsync(WomenSoccerAffectedTierModel[] affectedTiers, CancellationToken token)
        {
            var affectedTierIndex = 0;

            while (affectedTiers[affectedTierIndex].IsTierFinished)
            {
                _bingoRoomCommunicationService.Send("SEND_MESSAGE");
                // The popup is built from MiniGameModel.CurrentTier, which at this point is still
                // the tier that was just finished, because ChangeTierAsync runs afterwards.
                var winPopupView = await CreateWinPopupAsync(token);

                // A null popup means creation was cancelled. The tier still changes, but all popup
                // animations are skipped.
                if (winPopupView != null)
                {
                    MiniGameView.AddWinPopupView(winPopupView);
                    await winPopupView.ShowWinAnimationAsync(token);
                }

                if (IsGameDead)
                {
                    return;
                }

                affectedTierIndex++;
                var nextTier = affectedTiers[affectedTierIndex];

                // Swapping the tier rebuilds all units, so every later step in this pass works
                // with the new tier's units.
                await ChangeTierAsync(nextTier);

                if (IsGameDead)
                {
                    return;
                }

                if (winPopupView != null)
                {
                    await winPopupView.HideWinAnimationAsync(token);

                    if (IsGameDead)
                    {
                        return;
                    }

                    await winPopupView.ShowUnlockAnimationAsync(token);

                    if (IsGameDead)
                    {
                        return;
                    }

                    // The popup is removed only after the new tier is loaded, so the unlock
                    // animation plays over the new tier.
                    MiniGameView.RemoveWinPopupView(winPopupView);

                    if (MiniGameModel.IsBoostActive)
                    {
                        await _goalGatesUnit.ShowBoostTargetValuesAnimatedAsync(StopToken);

                        if (IsGameDead)
                        {
                            return;
                        }
                    }

                    // Like the first kick, the next kick must keep the targets set by the new tier
                    // load or the boost animation.
                    _skipTargetsInitialization = true;

                    if (IsGameDead)
                    {
                        return;
                    }
                }

                if (IsGameDead)
                {
                    return;
                }

                // Points carried into the next tier by the same kick are animated only when there
                // are any.
                if (nextTier.WonPoints > 0)
                {
                    await ShowProgressIncreasingAnimationAsync(nextTier);
                }

                if (IsGameDead)
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Runs one kick and returns the server's result, or null if the game died along the way.
        /// The server decides the outcome and may report a different target than the one aimed at,
        /// which GetActualAimProgress reconciles before animating.
        /// </summary>
        private async Task<WomenSoccerKickResultModel> KickAsync(CancellationToken token)
        {
            // Targets are rebuilt from the model, which the previous kick updated, unless a tier
            // load or boost animation has just set them.
            if (_skipTargetsInitialization == false)
            {
                _goalGatesUnit.InitTargets(MiniGameModel.Targets, MiniGameModel.CurrentTier.Number, MiniGameModel.IsBoostActive);
            }

            _skipTargetsInitialization = false;

            _ballKickUnit.SetKicksCount(MiniGameModel.KicksLeft);

            // The && binds tighter than ||, so auto-select is forced on the first shot when the
            // tooltip is enabled, or whenever the run of auto shots reaches the limit. For
            // example, with MaxAutoShotsBeforeTooltip 3, after three auto-selected kicks in a row
            // the fourth kick is forced.
            var forceAutoSelect = MiniGameModel.ShotTooltipModel.Enabled && _shotsCount == 0 ||
                                  _sequentialAutoShotsCount >= MiniGameModel.ShotTooltipModel.MaxAutoShotsBeforeTooltip;
            var shouldSendTooltipImpression = MiniGameModel.ShotTooltipModel.Enabled && _shotsCount == 0;
            await _ballKickUnit.PlayAppearingAnimationAsync(forceAutoSelect, StopToken);

            if (shouldSendTooltipImpression)
            {
                // The impression request is fire-and-forget, and AvoidUnobserved keeps its task
                // from going unobserved.
                _womenSoccerCommunicationService.SendMiniGameShotTooltipImpressionAsync(token).AvoidUnobserved();
            }

            if (IsGameDead)
            {
                return null;
            }

            var aimingResult = await _ballKickUnit.AimAsync(MiniGameModel.AimSpeedCyclesPerMinute, StopToken);

            if (IsGameDead)
            {
                return null;
            }

            // The aim progress is mapped to a target, and that target's points are sent to the
            // server.
            var selectedTarget = _goalGatesUnit.SelectAim(aimingResult.AimProgress);
            var kickBallOperation =
                await _womenSoccerCommunicationService.GetKickResultAsync(selectedTarget.GoalGatesPoints, StopToken);

            if (IsGameDead)
            {
                return null;
            }

            // A cancelled response while the game is still alive is treated as a communication
            // failure and ends the session through the catch in PlayGameAsync.
            if (kickBallOperation.IsCancelled)
            {
                throw new BingoGameException(
                    BingoGameExceptionType.CommunicationGeneralError,
                    $"{nameof(WomenSoccer)} kick ball response was not succeeded.");
            }

            var kickResultModel = kickBallOperation.Result;

            // Both models are updated before the animation, so the kick count shown in
            // HitBallAsync already reflects this kick.
            UpdateMiniGameModel(kickResultModel);
            UpdateSummaryModel(kickResultModel.AffectedTiers);

            var selectedTargetAimProgress = _goalGatesUnit.GetActualAimProgress(
                selectedTarget.GoalGatesPoints,
                selectedTarget.TargetNumber,
                kickResultModel.TargetNumber);

            var ballFlyTarget = _goalGatesUnit.GetBallFlyTarget(selectedTargetAimProgress);
            // A rebound target is needed only for a missed shot. A scored ball just flies to the
            // gates.
            var ballReboundTarget = kickResultModel.Scored
                ? null
                : _goalGatesUnit.GetBallReboundTarget(selectedTargetAimProgress);

            await HitBallAsync(selectedTargetAimProgress, kickResultModel, ballFlyTarget, ballReboundTarget);

            if (IsGameDead)
            {
                return null;
            }

            // Counters change only after the animation has finished with the game still alive, so
            // an interrupted kick does not count.
            _shotsCount++;

            if (aimingResult.AimAutoSelected)
            {
                _sequentialAutoShotsCount++;
            }
            else
            {
                _sequentialAutoShotsCount = 0;
            }

            return kickResultModel;
        }

        /// <summary>
        /// Flies the scored target's value from the gates to the progress bar, then fills the bar
        /// for the first affected tier, which is the tier the kick was made in.
        /// </summary>
        private async Task ShowCurrentTierProgressAnimationAsync(WomenSoccerKickResultModel kickResult)
        {
            await _progressBarUnit.ShowTargetValueFlyAnimationAsync(
                _goalGatesUnit.GetTargetValueStartFlyPosition(kickResult.TargetNumber),
                kickResult.TargetPoints,
                StopToken
            );

            if (IsGameDead)
            {
                return;
            }

            var affectedTier = kickResult.AffectedTiers.First();
            await _progressBarUnit.ShowProgressIncreasingAnimationAsync(
                affectedTier.PreviousPoints,
                affectedTier.CurrentPoints,
                affectedTier.IsTierFinished,
                StopToken
            );
        }

        /// <summary>
        /// Copies the server's remaining kicks and aim speed, and switches the current tier data to
        /// the first affected tier.
        /// </summary>
        private void UpdateMiniGameModel(WomenSoccerKickResultModel kickResultModel)
        {
            MiniGameModel.KicksLeft = kickResultModel.KicksLeft;
            MiniGameModel.AimSpeedCyclesPerMinute = kickResultModel.AimSpeedCyclesPerMinute;
            var affectedTier = kickResultModel.AffectedTiers.First();
            UpdateTierData(affectedTier);
        }

        /// <summary>
        /// Collects the rewards of every milestone completed by this kick across all affected
        /// tiers. The last milestone of a tier counts as its grand milestone, and every other
        /// milestone's rewards go to the showing list. For example, if milestones 2 and 3 of a
        /// three-milestone tier complete, milestone 2 goes to ShowingMilestonesRewards, milestone 3
        /// becomes a grand entry, and both go to RewardsToDispatch.
        /// </summary>
        private void UpdateSummaryModel(IReadOnlyList<WomenSoccerAffectedTierModel> affectedTiers)
        {
            var completedMilestones = new List<WomenSoccerMilestoneModel>();

            foreach (var affectedTier in affectedTiers)
            {
                foreach (var completedMilestone in affectedTier.CompletedMilestones)
                {
                    completedMilestones.Add(completedMilestone);

                    // First throws if the completed milestone's number is not in the tier's
                    // milestone list, so the server data is expected to contain it.
                    var milestoneRewards = affectedTier.Milestones
                        .First(x => x.Number == completedMilestone.Number)
                        .Rewards;

                    if (affectedTier.Milestones.Last().Number == completedMilestone.Number)
                    {
                        _summaryModel.GrandMilestoneRewardsModels.Add(
                            new WomenSoccerSummaryGrandMilestoneRewardsModel(
                                affectedTier.TierNumber,
                                milestoneRewards
                            ));
                    }
                    else
                    {
                        _summaryModel.ShowingMilestonesRewards.AddRange(milestoneRewards);
                    }
                }
            }

            // The dispatch list uses the rewards carried on the completed milestones themselves,
            // not the ones looked up from the tier.
            _summaryModel.RewardsToDispatch.AddRange(completedMilestones.SelectMany(x => x.Rewards));
        }

        private void UpdateTierData(WomenSoccerAffectedTierModel affectedTier)
        {
            // The converted tier model and its targets are what LoadTierAsync and KickAsync read
            // next.
            MiniGameModel.CurrentTier = _womenSoccerDataConverter.ToTierModel(affectedTier);
            MiniGameModel.Targets = affectedTier.Targets;
        }

        /// <summary>
        /// Waits until the ball is ready, refreshes the kick counter, then runs the kick, the
        /// goalkeeper reaction and, on a miss, the gates rebound concurrently, using one fly
        /// duration derived from the aim progress.
        /// </summary>
        private async Task HitBallAsync(float aimProgress, WomenSoccerKickResultModel kickResult,
            Monosyne.Scene.V3.AbstractNode ballFlyTarget, Monosyne.Scene.V3.AbstractNode ballReboundTarget)
        {
            await _ballKickUnit.WaitForBallReadyForKickAsync(StopToken);

            if (IsGameDead)
            {
                return;
            }

            _ballKickUnit.SetKicksCount(MiniGameModel.KicksLeft);
            var ballFlyDurationMs = _ballKickUnit.GetBallFlyDurationMs(aimProgress);

            var showingAnimationTasks = new List<Task>
            {
                ShowBallKickAnimationAsync(kickResult, ballFlyDurationMs, ballFlyTarget, ballReboundTarget),
                ShowGoalkeeperReactionAsync(aimProgress, kickResult.Scored)
            };

            if (kickResult.Scored == false)
            {
                showingAnimationTasks.Add(_goalGatesUnit.PlayBallReboundAnimationAsync(ballFlyDurationMs, StopToken));
            }

            await Task.WhenAll(showingAnimationTasks);
        }

        private async Task ShowBallKickAnimationAsync(WomenSoccerKickResultModel kickResult,
            int ballFlyDurationMs, Monosyne.Scene.V3.AbstractNode ballFlyTarget,
            Monosyne.Scene.V3.AbstractNode ballReboundTarget)
        {
            await _ballKickUnit.HitBallAsync(ballFlyTarget, ballFlyDurationMs, ballReboundTarget, StopToken);

            if (IsGameDead)
            {
                return;
            }

            // On a goal, the gates animation and the tier progress animation run together after
            // the ball lands.
            if (kickResult.Scored)
            {
                await Task.WhenAll(
                    _goalGatesUnit.ShowGoalAnimationAsync(StopToken),
                    ShowCurrentTierProgressAnimationAsync(kickResult));
            }
        }

        /// <summary>
        /// The goalkeeper returns to idle after each reaction, so the next kick starts from the
        /// same pose.
        /// </summary>
        private async Task ShowGoalkeeperReactionAsync(float aimProgress, bool scored)
        {
            await _goalkeeperUnit.ReactOnBallKickAsync(aimProgress, scored, MiniGameModel.IsBoostActive);
            _goalkeeperUnit.SetIdleState();
        }

        /// <summary>
        /// Loads the tier view and builds units over it. A cancelled load is silent if the game is
        /// already dead and throws otherwise. If the game dies after a successful load, the view is
        /// disposed because it will never be added to the scene.
        /// </summary>
        private async Task LoadTierAsync(WomenSoccerTierModel tierModel)
        {
            var miniGameTierViewResult =
                await _womenSoccerViewsFactory.CreateMiniGameTierViewAsync(tierModel, MiniGameModel.Mode, StopToken);

            if (miniGameTierViewResult.IsCancelled)
            {
                if (IsGameDead)
                {
                    return;
                }

                throw new BingoGameException(BingoGameExceptionType.CommunicationGeneralError,
                    $"Tier #{MiniGameModel.CurrentTier.Number} resource was not loaded!");
            }

            var miniGameTierView = miniGameTierViewResult.Result;

            if (IsGameDead)
            {
                miniGameTierView.Dispose();
                return;
            }

            InitializeUnits(miniGameTierView);
            // Targets are always initialised with boost off here. Boost values are animated onto
            // them afterwards by the callers.
            _goalGatesUnit.InitTargets(MiniGameModel.Targets, MiniGameModel.CurrentTier.Number, false);
            MiniGameView.AddTierView(miniGameTierView);
        }

        private void UnloadTier()
        {
            MiniGameView.RemoveTier(true);
            DeinitializeUnits();
        }

        /// <summary>
        /// The order matters: the old tier is removed and its units cleared first, then the model
        /// is switched, because LoadTierAsync reads MiniGameModel.CurrentTier and Targets.
        /// </summary>
        private async Task ChangeTierAsync(WomenSoccerAffectedTierModel tierModel)
        {
            UnloadTier();
            UpdateTierData(tierModel);
            await LoadTierAsync(MiniGameModel.CurrentTier);
        }

        private async Task ShowProgressIncreasingAnimationAsync(WomenSoccerAffectedTierModel tierModel)
        {
            await _progressBarUnit.ShowProgressIncreasingAnimationAsync(
                tierModel.PreviousPoints,
                tierModel.CurrentPoints,
                tierModel.IsTierFinished,
                StopToken);
        }

        /// <summary>
        /// Each unit is built over the given tier view and immediately set to the model's boost
        /// state, with the goalkeeper starting idle.
        /// </summary>
        private void InitializeUnits(IWomenSoccerMiniGameTierView tierView)
        {
            _goalGatesUnit = _womenSoccerUnitsFactory.CreateGoalGatesUnit(tierView, _config);
            _ballKickUnit = _womenSoccerUnitsFactory.CreateBallKickUnit(tierView, _config, MiniGameModel);
            _goalkeeperUnit = _womenSoccerUnitsFactory.CreateGoalkeeperUnit(tierView, _config);
            _progressBarUnit = _womenSoccerUnitsFactory.CreateProgressBarUnit(tierView, _config, MiniGameModel);
            _boostTimerUnit = _womenSoccerUnitsFactory.CreateBoostTimerUnit(tierView);
            _goalkeeperUnit.SetIdleState();
            _goalGatesUnit.ApplyBoostState(MiniGameModel.IsBoostActive);
            _ballKickUnit.ApplyBoostState(MiniGameModel.IsBoostActive);
            _boostTimerUnit.ApplyBoostState(MiniGameModel.IsBoostActive);
        }

        /// <summary>
        /// Only the goal gates and boost timer units are disposed here. The other three references
        /// are just cleared. The null-conditional calls make repeated calls, including one from
        /// Dispose after UnloadTier, harmless.
        /// </summary>
        private void DeinitializeUnits()
        {
            _goalGatesUnit?.Dispose();
            _goalGatesUnit = null;
            _boostTimerUnit?.Dispose();
            _boostTimerUnit = null;

            _ballKickUnit = null;
            _goalkeeperUnit = null;
            _progressBarUnit = null;
        }

        /// <summary>
        /// Requests city module updates and dispatches them as a RoomModulesUpdatedEvent. It
        /// returns quietly if the game has died and throws a game exception on a cancelled
        /// response.
        /// </summary>
        private async Task ProcessCityCheckUpdateAsync()
        {
            var checkUpdateCityOperation =
                await _womenSoccerCommunicationService.GetCityUpdatesAsync(StopToken);

            if (IsGameDead)
            {
                return;
            }

            if (checkUpdateCityOperation.IsCancelled)
            {
                throw new BingoGameException(BingoGameExceptionType.CommunicationGeneralError,
                    "City check update response was not succeeded.");
            }

            var checkUpdateCityResponse = checkUpdateCityOperation.Result;

            await Controller.DispatchAsyncEventAsync(new RoomModulesUpdatedEvent(checkUpdateCityResponse.city_modules));
        }

        /// <summary>
        /// Shows the remaining kick count in a popup that closes automatically after the configured
        /// entry duration, and skips silently if the view could not be created. Analytics are sent
        /// only if the game is still alive afterwards.
        /// </summary>
        private async Task ShowDisconnectionPopupAsync()
        {
            var disconnectionPopupViewResult =
                await _womenSoccerViewsFactory.CreateMiniGameDisconnectionPopupViewAsync(MiniGameModel.KicksLeft, StopToken);

            if (disconnectionPopupViewResult.IsCancelled)
            {
                return;
            }

            using (var disconnectionPopupView = disconnectionPopupViewResult.Result)
            {
                await _showPopupCommand.ShowPopupWithAutoCloseAsync(
                    disconnectionPopupView,
                    _womenSoccerInfoProvider.DisconnectionPopupsModel.EntryPopupDurationMs,
                    Controller.ViewContext,
                    StopToken,
                    MiniGameView.FramePulse);
            }

            if (IsGameAlive)
            {
                _womenSoccerAnalytics.SendMiniGameDisconnectionPopupSubmitted();
            }
        }

        /// <summary>
        /// Builds a summary popup from the accumulated rewards and returns its show task for
        /// PlayGameAsync to await.
        /// </summary>
        private Task ShowSummaryPopupAsync()
        {
            var summaryPopupUnit = _womenSoccerUnitsFactory.CreateSummaryPopupUnit(_summaryModel);

            return summaryPopupUnit.ShowAsync(Controller, StopToken);
        }

        /// <summary>
        /// Returns the win popup for the tier being finished, or null if creation was cancelled. A
        /// view created after the token was cancelled is disposed instead of returned.
        /// </summary>
        private async Task<IWomenSoccerWinPopupView> CreateWinPopupAsync(CancellationToken token)
        {
            var winPopupViewResult = await _womenSoccerViewsFactory.CreateWinPopupViewsAsync(
                MiniGameModel.CurrentTier.Number,
                MiniGameModel.CurrentTier.GrandRewards,
                MiniGameModel.Mode,
                token);

            if (winPopupViewResult.IsCancelled)
            {
                return null;
            }

            var winPopupView = winPopupViewResult.Result;

            if (token.IsCancellationRequested)
            {
                winPopupView.Dispose();
                return null;
            }

            return winPopupView;
        }

        /// <summary>
        /// Shows the tutorial popup for its configured duration. The impression is sent as
        /// fire-and-forget after the popup closes, and the view is then disposed.
        /// </summary>
        private async Task ShowTutorialPopupAsync(CancellationToken token)
        {
            var tutorialPopupViewResult = await _womenSoccerViewsFactory.CreateTutorialPopupViewAsync(token);

            if (tutorialPopupViewResult.IsCancelled)
            {
                return;
            }

            using (var tutorialPopupView = tutorialPopupViewResult.Result)
            {
                await _showPopupCommand.ShowPopupWithAutoCloseAsync(
                    tutorialPopupView,
                    MiniGameModel.TutorialPopup.DurationMs,
                    Controller.ViewContext,
                    token,
                    MiniGameView.FramePulse);
                _womenSoccerCommunicationService.SendMiniGameTutorialPopupImpressionAsync(token).AvoidUnobserved();
            }
        }
    }
}
