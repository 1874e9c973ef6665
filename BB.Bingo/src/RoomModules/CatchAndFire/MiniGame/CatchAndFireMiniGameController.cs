/*
 * Runs one round of the catch-and-fire mini game. It may first show a tutorial popup. Then it
 * plays either the path phase, where milestone views are placed on a scrollable map around the
 * character's progress, or the final phase, where milestones are collected as a final progress bar
 * fills. Afterwards it sends a message through the room communication service and completes.
 * Milestone views come from a pool and are tracked in a dictionary keyed by milestone index, and
 * visibility updates from scroll events and the path flow go through one action queue.
 * OnInitialize must run before OnStart, because it fixes the starting level, the milestone window
 * and the pool size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Common.Utils;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using BB.Bingo.Room.Common.Mods;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Utils;
using Unit = Monosyne.Unit;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame
{
    internal class CatchAndFireMiniGameController : ControllerWithResultBase<Unit>
    {
        #region Parameters

        internal class Parameters
        {
            public readonly CatchAndFireMiniGameModel MiniGameModel;
            public readonly ICatchAndFireTierContentView TierContentView;
            public readonly CatchAndFireConfig Config;

            public Parameters(CatchAndFireMiniGameModel miniGameModel, ICatchAndFireTierContentView tierContentView, CatchAndFireConfig config)
            {
                MiniGameModel = miniGameModel;
                TierContentView = tierContentView;
                Config = config;
            }
        }

        #endregion

        private readonly CatchAndFireMiniGameModel _model;
        private readonly ICatchAndFireTierContentView _view;
        private readonly CatchAndFireConfig _config;
        private readonly ICatchAndFireScrollableMapComponent _scrollableMapComponent;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;
        private readonly ICatchAndFireViewsFactory _catchAndFireViewsFactory;
        private readonly ICatchAndFireAnimator _animator;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBingoSoundPlayer _soundPlayer;

        /// <summary>
        /// Milestone views currently placed on the map, keyed by milestone index. Having an entry
        /// means the milestone is active; removing the entry goes together with returning the view
        /// to the pool.
        /// </summary>
        private readonly ConcurrentDictionary<int, ICatchAndFireMapMilestoneView> _milestoneViews = new ConcurrentDictionary<int, ICatchAndFireMapMilestoneView>();
        private ObjectPool<ICatchAndFireMapMilestoneView> _milestoneViewsPool;

        /// <summary>
        /// Start-level milestones that can come into view during this round. Only these are checked
        /// when map visibility is updated.
        /// </summary>
        private IReadOnlyList<CatchAndFireMilestoneModel> _visibleMilestones;
        /// <summary>
        /// Runs UpdateMapMilestonesAsync calls from scroll events and the path flow one after
        /// another instead of interleaved. It is created in OnStart and tied to the stop token.
        /// </summary>
        private ActionsExecutionQueue _updateMilestonesActionsQueue;
        private CancellationTokenSource _updateMilestonesCancellationTokenSource;
        /// <summary>
        /// Level whose data drives the flows. It starts as the start level and is switched to the
        /// end level by RunTransitionFlowAsync.
        /// </summary>
        private CatchAndFireLevelModel _currentLevel;

        public CatchAndFireMiniGameController(
            Parameters parameters,
            IBingoRoomCommunicationService bingoRoomCommunicationService,
            ICatchAndFireViewsFactory catchAndFireViewsFactory,
            ICatchAndFireAnimator animator,
            ISetupRewardsComponentCommand setupRewardsComponentCommand,
            IShowPopupCommand showPopupCommand,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            _catchAndFireViewsFactory = catchAndFireViewsFactory;
            _animator = animator;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _showPopupCommand = showPopupCommand;
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.CatchAndFire);
            _model = parameters.MiniGameModel;
            _view = parameters.TierContentView;
            _config = parameters.Config;
            _scrollableMapComponent = _view.ScrollableMapComponent;
        }

        protected override void OnInitialize()
        {
            _currentLevel = _model.StartProgressLevel;
            // The window covers everything within one section of the previous-to-current progress
            // range. For example, PreviousProgress 120, CurrentProgress 180 and SectionPoints 50
            // keep milestones positioned from 70 to 230 inclusive.
            _visibleMilestones = _model.StartProgressLevel.Milestones.Where(m => m.Position >= _model.PreviousProgress - _scrollableMapComponent.SectionPoints
                                                                               && m.Position <= _model.CurrentProgress + _scrollableMapComponent.SectionPoints).ToList();

            // The pool is sized to the window so that every visible milestone can get a view. The
            // factory lambda reads _currentLevel when a view is created, not when the pool is
            // built.
            _milestoneViewsPool = new ObjectPool<ICatchAndFireMapMilestoneView>(() => _catchAndFireViewsFactory.CreateMapMilestoneView(_currentLevel.TierId), _visibleMilestones.Count);
        }

        protected override async void OnStart()
        {
            if (_model.IsTutorialShouldBeShown)
            {
                await ShowTutorialPopupAsync();
                // The controller may have stopped while the popup was shown; in that case it
                // completes without running any flow.
                if (IsControllerDead)
                {
                    Complete(Unit.Nothing);
                    return;
                }
            }

            // Linked to StopToken, so queued milestone updates end when the controller stops.
            _updateMilestonesCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);
            _updateMilestonesActionsQueue = new ActionsExecutionQueue(_updateMilestonesCancellationTokenSource.Token);

            // Subscribed only after the queue exists, because OnMapScroll enqueues onto it.
            _scrollableMapComponent.ScrollEvent += OnMapScroll;

            if (_currentLevel.IsPathPhase)
            {
                await RunPathProgressFlowAsync();
            }
            else
            {
                await RunFinalPhaseFlowAsync();
            }

            if (IsControllerAlive)
            {
                _bingoRoomCommunicationService.Send("SEND_MESSAGE");

                // The closing delay is skipped when the tier end was reached or the tier is
                // recompleted.
                if (!_model.IsTierEndReached && !_model.IsTierRecomplete())
                {
                    await MonosyneTimer.WaitSafeAsync(_config.EndMiniGameDelayMs, _view.FramePulse, StopToken);
                }
            }

            // Reached on every path after the tutorial check, including when the controller died
            // during the flows.
            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // Unsubscribing here stops scroll events from reaching a stopped controller.
            _updateMilestonesActionsQueue = null;
            _updateMilestonesCancellationTokenSource.DisposeIfNotNull();
            _updateMilestonesCancellationTokenSource = null;
            _scrollableMapComponent.ScrollEvent -= OnMapScroll;
        }

        protected override void OnDispose()
        {
            _milestoneViewsPool.Dispose();
        }

        private async Task ShowTutorialPopupAsync()
        {
            // If creation is cancelled, the method returns before the flag is cleared, so the
            // tutorial stays pending.
            var result = await _catchAndFireViewsFactory.CreateTutorialPopupViewAsync(_model.RequiredCollectedItemsCount, StopToken);
            if (result.IsCancelled)
            {
                return;
            }

            var tutorialPopupView = result.Result;
            if (IsControllerDead)
            {
                tutorialPopupView.Dispose();
                return;
            }

            // The popup view is disposed once the auto-close show finishes. The flag below is
            // cleared only after that.
            using (tutorialPopupView)
            {
                await _showPopupCommand.ShowPopupWithAutoCloseAsync(tutorialPopupView, _model.TutorialDisplayDurationMs, ViewContext, StopToken, _view.FramePulse, ShowingBehaviors.DefaultNoTapOutside);
            }

            _model.IsTutorialShouldBeShown = false;
        }

        /// <summary>
        /// Async event handler run on every map scroll. Each call collects at most one milestone:
        /// the first uncollected one at or behind the progress. For example, with milestones at 100
        /// and 150 and a scroll jump to 160, only 100 is collected on this event and 150 on the
        /// next one. It then hides the info widget near the end of the map and queues a visibility
        /// update.
        /// </summary>
        private async void OnMapScroll(float progress)
        {
            _view.PathProgressBarComponent.SetProgress(progress);

            var milestoneToCollect = _model.StartProgressLevel.Milestones.FirstOrDefault(m => m.Position <= progress && !m.IsCollected);
            if (milestoneToCollect != null)
            {
                _view.PathProgressBarComponent.CollectMilestone(milestoneToCollect.Index);

                milestoneToCollect.IsCollected = true;

                // The reward animation needs a milestone view, so one is activated here if the
                // milestone has none yet.
                if (!_milestoneViews.ContainsKey(milestoneToCollect.Index))
                {
                    await ActivateMilestoneAsync(milestoneToCollect);
                    if (IsControllerDead)
                    {
                        return;
                    }
                }

                await _animator.CollectMilestoneRewardsAsync(_view, _milestoneViews[milestoneToCollect.Index], milestoneToCollect, _currentLevel.TierId, StopToken);
                if (IsControllerDead)
                {
                    return;
                }
            }

            if (IsFinalMilestoneVisible())
            {
                _view.InfoWidgetComponent.SetHidingState();
            }

            await _updateMilestonesActionsQueue.EnqueueAndExecuteAsync(() => UpdateMapMilestonesAsync(progress));
        }

        /// <summary>
        /// Plays the path phase only when progress increased; otherwise it returns a completed task
        /// and nothing is shown. isFinalMilestoneVisible is read once, before the flow starts, so
        /// both conditional info-widget steps depend on the scroll position at that moment. The
        /// transition into the final phase is chained at the end only when the model reports a
        /// phase transition.
        /// </summary>
        private Task RunPathProgressFlowAsync()
        {
            var isFinalMilestoneVisible = IsFinalMilestoneVisible();

            if (_model.PreviousProgress < _model.CurrentProgress)
            {
                return new Flow(StopToken, "PathProgressFlow")
                      .WithVoid(() => _soundPlayer.PlaySound("sound_show_fast", false, false, false))
                      .WithTask(() => _view.ShowProgressBarAsync())
                      .WithTask(() => _updateMilestonesActionsQueue.EnqueueAndExecuteAsync(() => UpdateMapMilestonesAsync(_scrollableMapComponent.Progress)))
                      .WithVoid(() => _soundPlayer.PlaySound("sound_show_fast", false, false, false), condition: !isFinalMilestoneVisible)
                      .WithTask(() => _view.InfoWidgetComponent.SetShowStateAsync(), condition: !isFinalMilestoneVisible)
                      .WithVoid(() => _view.CharacterView.SetPathProgressPoints(GetOriginalProgress()))
                      .WithTask(() => _animator.RunPathFlowAsync(_view, _currentLevel, StopToken))
                      .WithTask(RunTransitionFlowAsync, condition: _model.IsPhaseTransition)
                      .Run()
                      .WithFastCancellationSafe(StopToken);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The handler is attached only for the length of the final animation, so milestones are
        /// collected while the bar moves and the handler is detached afterwards.
        /// </summary>
        private async Task RunFinalPhaseFlowAsync()
        {
            _view.CharacterView.SeActionProgressPoints(GetOriginalProgress());
            _view.FinalProgressBarComponent.ProgressChanged += OnFinalProgressBarValueChanged;
            await _animator.RunFinalFlowAsync(_view, _currentLevel, StopToken);
            _view.FinalProgressBarComponent.ProgressChanged -= OnFinalProgressBarValueChanged;
        }

        private async void OnFinalProgressBarValueChanged(float progress)
        {
            // Picks the first uncollected milestone at or behind the bar value, but strictly
            // before the level end. For example, with End 100 and milestones at 50 and 100, a
            // value of 100 collects only 50.
            var finalMilestone = _currentLevel.Milestones.FirstOrDefault(m => m.Position <= progress && !m.IsCollected && m.Position < _currentLevel.End);

            if (finalMilestone != null)
            {
                finalMilestone.IsCollected = true;
                await _animator.CollectFinalMilestoneAdditionalRewardsAsync(_view, finalMilestone, _currentLevel.TierId, StopToken);
            }
        }

        private async Task RunTransitionFlowAsync()
        {
            // From here on, _currentLevel is the end level. This also makes
            // UpdateMapMilestonesAsync a no-op, because the end level is expected not to be in the
            // path phase.
            _currentLevel = _model.EndProgressLevel;

            // The bar starts empty: its minimum and current value are both the level start.
            _view.FinalProgressBarComponent.InitializeProgressBar(_currentLevel.Start, _currentLevel.Start, _currentLevel.End);

            var extraRewards = _model.PreviousMap.GetTierExtraRewards(_currentLevel.TierId);
            await _setupRewardsComponentCommand.ExecuteAsync(_view.FinalProgressBarComponent.RewardsComponent, extraRewards.Rewards, StopToken);
            if (IsControllerDead)
            {
                return;
            }

            // The timer is set up only after the rewards component is filled and the controller is
            // still alive.
            _view.FinalProgressBarComponent.InitializeExtraRewardsTimer(extraRewards.Expiration, extraRewards.IsWon);

            _view.InfoWidgetComponent.SetHidingState();

            await RunFinalPhaseFlowAsync();
        }

        /// <summary>
        /// Does nothing outside the path phase. For each milestone in the window, it activates a
        /// view when the milestone is within one section of the progress and has none. It removes
        /// the view when the milestone is outside that range and has one.
        /// </summary>
        private async Task UpdateMapMilestonesAsync(float progress)
        {
            if (!_currentLevel.IsPathPhase)
            {
                return;
            }

            foreach (var milestone in _visibleMilestones)
            {
                if (IsMilestoneVisible(progress, milestone.Position))
                {
                    if (!_milestoneViews.ContainsKey(milestone.Index))
                    {
                        await ActivateMilestoneAsync(milestone);
                        if (IsControllerDead)
                        {
                            return;
                        }
                    }
                }
                else if (_milestoneViews.ContainsKey(milestone.Index))
                {
                    DeactivateMilestone(milestone);
                }
            }
        }

        private bool IsMilestoneVisible(float characterProgress, float milestonePosition)
        {
            // Both bounds are inclusive. For example, at progress 200 with SectionPoints 50,
            // positions 150 and 250 are visible and 251 is not.
            return milestonePosition >= characterProgress - _scrollableMapComponent.SectionPoints
                   && milestonePosition <= characterProgress + _scrollableMapComponent.SectionPoints;
        }

        private async Task ActivateMilestoneAsync(CatchAndFireMilestoneModel milestone)
        {
            var view = _milestoneViewsPool.TakeOne();
            // TryAdd fails when the index already has a view, because the scroll handler and the
            // update queue can both activate the same milestone. The spare view then goes back to
            // the pool.
            if (!_milestoneViews.TryAdd(milestone.Index, view))
            {
                _milestoneViewsPool.Return(view);
                return;
            }

            view.SetSize(milestone.Size);

            // An already collected milestone is shown directly in its collected state, with no
            // sound or show animation.
            if (milestone.IsCollected)
            {
                view.SetCollectedState();
                _scrollableMapComponent.AddChildToProgress(view, milestone.Position);
            }
            else
            {
                // Only the first style-UI reward is shown on the map view, and it is set up before
                // the view is added to the map.
                var styleRewardModel = milestone.Rewards?.FirstOrDefault(r => r.IsStyleUi());
                if (styleRewardModel != null)
                {
                    await _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, new[] { styleRewardModel }, StopToken);
                    if (IsControllerDead)
                    {
                        view.Dispose();
                        return;
                    }
                }

                _scrollableMapComponent.AddChildToProgress(view, milestone.Position);
                _soundPlayer.PlaySound("sound_milestone_show", false, false, true);
                await view.SetShowStateAsync();
                if (IsControllerDead)
                {
                    return;
                }

                // The idle state follows only after the show animation has finished.
                view.SetIdleState();
            }
        }

        private void DeactivateMilestone(CatchAndFireMilestoneModel milestone)
        {
            // Removal and return to the pool happen only when the index had a view, so a repeated
            // call is harmless.
            if (_milestoneViews.TryRemove(milestone.Index, out var view))
            {
                view.RemoveFromParent();
                _milestoneViewsPool.Return(view);
            }
        }

        private bool IsFinalMilestoneVisible()
        {
            // The overlap is a percentage of one section. For example, SectionPoints 50 and
            // FinalMilestoneRewardsOffsetPercentage 20 give 10, so the method returns true once
            // Progress goes above MaxProgress minus 10.
            var overlap = _scrollableMapComponent.SectionPoints * _config.FinalMilestoneRewardsOffsetPercentage / 100f;
            return _scrollableMapComponent.MaxProgress - overlap < _scrollableMapComponent.Progress;
        }

        private int GetOriginalProgress()
        {
            // Returns 0 when the current level starts after the original previous progress. For
            // example, a level starting at 300 with OriginalPreviousProgress 250 gives 0; a start
            // of 200 gives OriginalProgress.
            return _currentLevel.Start <= _model.OriginalPreviousProgress ? _model.OriginalProgress : 0;
        }
    }
}
