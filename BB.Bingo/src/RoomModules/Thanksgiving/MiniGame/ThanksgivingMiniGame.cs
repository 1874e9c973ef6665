/*
 * Runs a round mini game in which a character's progress along a track is animated, over a main
 * level and an optional additional level. OnShowingAsync loads the main level's content view and
 * object pools. PlayGameAsync then plays each level: a wheel spin or level show, a progress run,
 * and an optional boost run, swapping content between levels. During the progress animation,
 * milestones are dequeued from a queue built at load time, and each one passed triggers follower
 * and explosion animations that take views from pools. Nearly every method shares the content view
 * field, which stays null until the factory call completes, so entry points check it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Common;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.MiniGame;
using BB.Bingo.RoomModules.Thanksgiving.Common;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts.Models;
using Ioc;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils;
using Monosyne.Utils.Tweeners;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame
{
    /// <summary>
    /// Mini game for the Thanksgiving round event; priority, model and view types come from the
    /// base class.
    /// </summary>
    internal class ThanksgivingMiniGame : BingoMiniGameBase<IThanksgivingMiniGameView, ThanksgivingMiniGameModel>
    {
        private readonly ThanksgivingConfig _config;
        private readonly IThanksgivingViewsFactory _thanksgivingViewsFactory;

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IBingoRoomCommunicationService _bingoRoomCommunicationService;

        private readonly IBingoRoomBoostHolder _boostHolder;

        /// <summary>
        /// Pools are created by InitPools once a level's content exists, are disposed by
        /// RemoveLevel and Dispose, and are sized from the level's completed milestone count.
        /// </summary>
        private ObjectPool<IThanksgivingCharacterFollowerView> _followerViewsPool;
        private ObjectPool<IThanksgivingMiniGameExplosion> _smallExplosionsViewsPool;
        private ObjectPool<IThanksgivingMiniGameExplosion> _bigExplosionsViewsPool;

        /// <summary>
        /// Completed milestones in model order. The head is the next milestone the animated
        /// progress must reach. It is rebuilt from the progress model each time a level's content
        /// is added.
        /// </summary>
        private Queue<ThanksgivingMilestoneModel> _completeMilestoneModels;

        /// <summary>
        /// Null until CreateMiniGameContentAsync gets a completed result, and reset to null by
        /// RemoveMiniGameContent; RunLevelFlowAsync and PlayGameAsync return early while it is
        /// null.
        /// </summary>
        private IThanksgivingMiniGameContentView _miniGameContentView;
        /// <summary>
        /// Makes the finish transition play at most once. It is set either at level start when the
        /// finish is already visible, or on the first progress frame that reveals it, and nothing
        /// here clears it between levels.
        /// </summary>
        private bool _grandRewardFinishStateApplied;
        
        public ThanksgivingMiniGame(ThanksgivingMiniGameModel model,
                                    IThanksgivingMiniGameView view,
                                    ThanksgivingConfig config,
                                    Func<IPromosManager> roundPromosManagerCreateFunc,
                                    IMiniGamePromoViewFactory promoTimerViewFactory,
                                    IThanksgivingViewsFactory thanksgivingViewsFactory,
                                    ICreateControllerCommand createControllerCommand,
                                    IBingoRoomCommunicationService bingoRoomCommunicationService,
                                    Func<BoostType, IBingoRoomBoostHolder> boostHolderFactory,
                                    ControllerBase controller)
            : base(model, view, roundPromosManagerCreateFunc, promoTimerViewFactory, controller)
        {
            _config = config;
            _thanksgivingViewsFactory = thanksgivingViewsFactory;
            _createControllerCommand = createControllerCommand;
            _bingoRoomCommunicationService = bingoRoomCommunicationService;
            // The boost holder is created for the Thanksgiving boost type and owned by this
            // instance; Dispose releases it.
            _boostHolder = boostHolderFactory.Invoke(BoostType.Thanksgiving);
        }

        public override RoundMiniGamePriority Priority => RoundMiniGamePriority.Thanksgiving;

        public override Task OnShowingAsync(CancellationToken token)
        {
            // Base showing runs first, then the main level is loaded, so its content view and
            // pools exist before PlayGameAsync starts.
            return new Flow(StopToken, "OnShowingAsync")
                .WithTask(() => base.OnShowingAsync(token))
                .WithTask(() => LoadLevelAsync(MiniGameModel.MainLevelModel))
                .Run();
        }

        public override void Dispose()
        {
            base.Dispose();
            DisposePools();
            _boostHolder.Dispose();
            // The content view can be null here if creation did not complete or the level was
            // removed.
            _miniGameContentView.DisposeIfNotNull();
        }

        public override async Task PlayGameAsync(CancellationToken token)
        {
            await base.PlayGameAsync(token);

            // Nothing is played if the game died during the base step or the main level content
            // failed to load.
            if (IsGameDead || _miniGameContentView == null)
            {
                return;
            }

            // The main level runs first; its hide step is gated on MiniGameModel.IsLevelCompleted.
            Flow flow = new Flow(StopToken, "PlayGameAsync")
                .WithTask(() => RunLevelFlowAsync(MiniGameModel.MainLevelModel))
                .WithTask(MiniGameView.HideLevelAsync, MiniGameModel.IsLevelCompleted);

            // For a second level the main content and pools are torn down first, because the same
            // content field, milestone queue and pools are reused by LoadLevelAsync.
            if (MiniGameModel.AdditionalLevelModel != null)
            {
                flow
                    .WithVoid(RemoveLevel)
                    .WithTask(() => LoadLevelAsync(MiniGameModel.AdditionalLevelModel))
                    .WithTask(() => RunLevelFlowAsync(MiniGameModel.AdditionalLevelModel));
            }

            // After all levels the room is messaged, then the flow waits EndMiniGameDelayMs on the
            // frame pulse so the last animations stay on screen before the game ends.
            flow
                .WithVoid(() => _bingoRoomCommunicationService.Send("SEND_MESSAGE"))
                .WithTask(() => MonosyneTimer.WaitSafeAsync(_config.EndMiniGameDelayMs, MiniGameView.FramePulse, StopToken));

            await flow.Run();
        }

        #region Pools Logic -------------------------------------------------------------------------------------------------------
        private void DisposePools()
        {
            _followerViewsPool.DisposeIfNotNull();
            _smallExplosionsViewsPool.DisposeIfNotNull();
            _bigExplosionsViewsPool.DisposeIfNotNull();
        }

        #endregion //Pools Logic

        #region Run Logic ---------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Plays one level: tooltip state, entry (wheel or show), progress run, then optional boost
        /// run. Steps run in order within one Flow tied to StopToken.
        /// </summary>
        private Task RunLevelFlowAsync(ThanksgivingMiniGameLevelModel levelModel)
        {
            if (_miniGameContentView == null)
            {
                return Task.CompletedTask;
            }

            ThanksgivingMiniGameProgressModel progressModel = levelModel.ProgressModel;
            ThanksgivingMiniGameBoostModel boosterModel = levelModel.BoostModel;

            // Tooltip state is set before any movement so that a finish already on screen gets its
            // static finish state rather than the transition.
            Flow flow = new Flow(StopToken, $"ThanksgivingMiniGame - isAdditionalLevel={levelModel.IsAdditionalLevel}")
                .WithVoid(SetInitialGrandRewardTooltipState);

            // Only the main level spins the wheel; the additional level just shows itself.
            if (levelModel.IsAdditionalLevel)
            {
                flow.WithTask(MiniGameView.ShowLevelAsync);
            }
            else
            {
                flow.WithTask(SpinWheelAsync);
            }

            // The run is skipped when progress did not grow, e.g. initial 40 and final 40. The
            // finish overrun path is used only on the main level when the level is completed and
            // was not completed by the boost.
            flow
                .WithTask(() => ShowCharacterRunAnimationAsync(!levelModel.IsAdditionalLevel && MiniGameModel.IsLevelCompleted && !boosterModel.IsLevelCompletedByBoost,
                        progressModel.BalancedInitialProgress,
                        progressModel.BalancedFinalProgress,
                        _config.CharacterProgressAnimationDurationMs),
                    progressModel.BalancedFinalProgress > progressModel.BalancedInitialProgress);

            // With a boost, the apply and flying-corn animations run in parallel. The character
            // then runs from the final progress to the boosted progress, using the finish overrun
            // path if the boost completed the level.
            if (boosterModel.BoostValue > 0)
            {
                flow
                    .WithTask(() =>
                    {
                        return Task.WhenAll(
                            _miniGameContentView.BoostComponent.ShowBoostApplyAnimationAsync(boosterModel.BoostValue, StopToken),
                            _miniGameContentView.BoostComponent.FlyingCornsView.ShowFlyCornsAnimationAsync());
                    })
                    .WithTask(() => ShowCharacterRunAnimationAsync(boosterModel.IsLevelCompletedByBoost,
                        progressModel.BalancedFinalProgress,
                        boosterModel.BalancedBoostProgress,
                        _config.CharacterBoostProgressAnimationDurationMs));
            }

            return flow.Run();
        }

        #region Level ---------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Order matters here. InitPools reads the content view's FollowersCount, so it must follow
        /// creation, and the milestone queue is built only after pools exist. Pool creation runs on
        /// a background thread.
        /// </summary>
        private Task LoadLevelAsync(ThanksgivingMiniGameLevelModel levelModel)
        {
            return new Flow(StopToken, "LoadLevelAsync")
                .WithTask(() => CreateMiniGameContentAsync(levelModel))
                .WithTask(() => AsyncOps.TryOnBackgroundThread(() => InitPools(levelModel.ProgressModel.CompletedMilestones.Count), StopToken))
                .WithVoid(() => AddMiniGameContent(levelModel.ProgressModel))
                .Run();
        }

        /// <summary>
        /// Clears the current level's view, boost timer binding and pools before another level is
        /// loaded.
        /// </summary>
        private void RemoveLevel()
        {
            RemoveMiniGameContent();
            DisposePools();
        }

        #endregion //Level

        #region MiniGameContent Logic -------------------------------------------------------------------------------------------------------

        /// <summary>
        /// On a result that is not completed, the field keeps its previous value, which is null on
        /// first load and after RemoveLevel, so later steps skip the level.
        /// </summary>
        private async Task CreateMiniGameContentAsync(ThanksgivingMiniGameLevelModel levelModel)
        {
            OperationResult<IThanksgivingMiniGameContentView> miniGameContentOperationResult =
                await _thanksgivingViewsFactory.CreateMiniGameContentViewAsync(levelModel, StopToken);

            if (miniGameContentOperationResult.IsCompleted)
            {
                _miniGameContentView = miniGameContentOperationResult.Result;
            }
        }

        private void AddMiniGameContent(ThanksgivingMiniGameProgressModel progressModel)
        {
            if (_miniGameContentView != null)
            {
                MiniGameView.AddContent(_miniGameContentView);
                _boostHolder.SetBoostTimerView(_miniGameContentView.BoostComponent);
                // The queue copies the model's milestones, so dequeuing while animating leaves the
                // model's list untouched.
                _completeMilestoneModels = new Queue<ThanksgivingMilestoneModel>(progressModel.CompletedMilestones);
            }
        }

        private void RemoveMiniGameContent()
        {
            if (_miniGameContentView != null)
            {
                MiniGameView.RemoveContent(_miniGameContentView);
                _boostHolder.ClearBoostTimerView();
                _miniGameContentView = null;
            }
        }

        private void SetInitialGrandRewardTooltipState()
        {
            if (IsFinishVisible())
            {
                _grandRewardFinishStateApplied = true;
                _miniGameContentView.GrandRewardComponent.SetFinishState();
            }
            else
            {
                _miniGameContentView.GrandRewardComponent.SetNotFinishState();
            }
        }

        /// <summary>
        /// Called on every progress frame; plays the transition only on the first frame where the
        /// finish becomes visible.
        /// </summary>
        private void UpdateGrandRewardTooltipState()
        {
            if (IsFinishVisible() && !_grandRewardFinishStateApplied)
            {
                _grandRewardFinishStateApplied = true;
                _miniGameContentView.GrandRewardComponent.SetToFinishTransitionState();
            }
        }

        /// <summary>
        /// Compares the right screen edge's world X with the finish's left and right world X, using
        /// the configured visibility percentage. It dereferences the content view, so it needs
        /// loaded content.
        /// </summary>
        public bool IsFinishVisible()
        {
            return ThanksgivingUtils.IsFinishVisible(_miniGameContentView.ScreenComponent.RightScreenSideWorldPosition.X,
                _miniGameContentView.TierComponent.FinishLeftWorldPosition.X,
                _miniGameContentView.TierComponent.FinishRightWorldPosition.X,
                _config.FinishVisibilityPercentage);
        }
        #endregion //MiniGameContent Logic

        /// <summary>
        /// The wheel controller gets its own child view context, which is disposed once the
        /// controller's task returns.
        /// </summary>
        private async Task SpinWheelAsync()
        {
            ThanksgivingMiniGameWheelController.Parameters parameters = new ThanksgivingMiniGameWheelController.Parameters(_miniGameContentView,
                MiniGameModel.MainLevelModel.WheelModel, _config, MiniGameView.FramePulse);

            using (IViewContext viewContext = Controller.ViewContext.CreateChild())
            {
                await _createControllerCommand.CreateAndAddControllerAsync<ThanksgivingMiniGameWheelController, ThanksgivingMiniGameWheelController.Parameters, Unit>(
                    Controller, parameters, viewContext: viewContext, cancellationToken: StopToken);
            }
        }

        /// <summary>
        /// When isMaxScoreReached, the duration is split. Progress animates to newProgress in the
        /// part that reaches the finish line. The remainder moves the character to the
        /// behind-finish zone and then stops the run. That second action is started without being
        /// awaited, so the returned task completes before it ends.
        /// </summary>
        private Task ShowCharacterRunAnimationAsync(bool isMaxScoreReached, int oldProgress, int newProgress, int runDurationMs)
        {
            Flow flow = new Flow(StopToken, "ThanksgivingMiniGame ShowCharacterRunAnimationAsync")
                .WithTask(_miniGameContentView.CharacterComponent.SetStateStartRunAsync);

            if (isMaxScoreReached)
            {
                // Example: runDurationMs 2000 with a to-finish share of 1500 leaves 500 ms for the
                // overrun past the finish.
                int fromUserToFinishAnimationDurationMs = CalculateFromUserToFinishAnimationDurationMs(_miniGameContentView.CharacterComponent.Position, runDurationMs);
                int afterFinishAnimationDurationMs = runDurationMs - fromUserToFinishAnimationDurationMs;

                flow
                    .WithTask(() => MoveCharacterAnimationAsync(oldProgress, newProgress, fromUserToFinishAnimationDurationMs))
                    .WithVoid(() =>
                    {
                        AbstractAction[] actions = new AbstractAction[2];
                        actions[0] = _miniGameContentView.CharacterComponent.GetMoveAction(_miniGameContentView.TierComponent.BehindFinishZonePosition,
                            afterFinishAnimationDurationMs);

                        actions[1] = new FuncIntervalAction(() =>
                        {
                            _miniGameContentView.CharacterComponent.SetStateStopRunAsync();
                        }, true);

                        ActionUtils.StartActionAsync(new Sequence(actions), MiniGameView.FramePulse, StopToken);
                    });
            }
            else
            {
                flow
                    .WithTask(() => MoveCharacterAnimationAsync(oldProgress, newProgress, runDurationMs))
                    .WithTask(_miniGameContentView.CharacterComponent.SetStateStopRunAsync);
            }

            return flow.Run();
        }

        /// <summary>
        /// Interpolates a float linearly from oldProgress to currentProgress over durationMs on the
        /// frame pulse, feeding each value to OnUserAnimatedProgressValueChanged.
        /// </summary>
        private Task MoveCharacterAnimationAsync(int oldProgress, int currentProgress, int durationMs)
        {
            return ActionUtils.StartActionAsync(new InterpolateIntervalAction<float>()
                        .WithParameters(durationMs, oldProgress, currentProgress, MathHelper.LinearFloatInterpolationDelegate)
                        .WithAction(OnUserAnimatedProgressValueChanged),
                MiniGameView.FramePulse, StopToken);
        }

        /// <summary>
        /// Per-frame callback, async void, so the interpolation never waits for it. It updates
        /// character, mini tier and numeric display, then checks only the queue head: at most one
        /// milestone is taken per frame. Example: with heads at 30 and 60, value 35 dequeues 30 and
        /// value 60 later dequeues the other.
        /// </summary>
        private async void OnUserAnimatedProgressValueChanged(float currentProgress)
        {
            _miniGameContentView.CharacterComponent.SetProgressStatic(currentProgress);
            _miniGameContentView.TierMidgetComponent.SetProgressStatic(currentProgress);
            _miniGameContentView.RaceContent.Numeric.Value = currentProgress;

            ThanksgivingMilestoneModel lastMilestone = _completeMilestoneModels.FirstOrDefault();

            if (lastMilestone != null && lastMilestone.BalancedPosition <= currentProgress)
            {
                _completeMilestoneModels.Dequeue();

                // The last milestone is dequeued without a follower animation.
                if (!lastMilestone.IsLast)
                {
                    _miniGameContentView.TierMidgetComponent.SetMilestoneWinState(lastMilestone.Number);
                    IThanksgivingMiniGameMilestoneView milestoneView = _miniGameContentView.TierComponent.GetMilestoneView(lastMilestone.Number) as IThanksgivingMiniGameMilestoneView;

                    await ShowCharacterFollowerAsync(milestoneView);
                }
            }

            // This call runs the tooltip check only after its follower animation finishes; other
            // frames keep checking meanwhile.
            UpdateGrandRewardTooltipState();
        }

        /// <summary>
        /// At the follower limit, the milestone's follower only flies onto the character and is
        /// removed. Below it, explosions are also played and a pooled follower view is shown on the
        /// character. Both wait for FollowerFly before collecting, and the fly move uses a default
        /// token, so StopToken does not cut it short.
        /// </summary>
        private async Task ShowCharacterFollowerAsync(IThanksgivingMiniGameMilestoneView milestoneView)
        {
            Flow flow = new Flow(StopToken, "ShowCharacterFollowerAsync")
                .WithVoid(milestoneView.SetStateWin);

            if (_miniGameContentView.CharacterComponent.FollowersCount >= _config.MiniGameFollowersLimit)
            {
                flow
                    .WithTask(() => TaskUtils.FromEventSafe(h => milestoneView.FollowerFly += h, h => milestoneView.FollowerFly -= h, StopToken))
                    .WithVoid(() => _miniGameContentView.CharacterComponent.CollectFollower(milestoneView.Follower))
                    .WithTask(() => ActionUtils.StartActionAsync(new MoveFromToPositionAction(milestoneView.Follower, milestoneView.Follower.TransformModel.Position, _miniGameContentView.CharacterComponent.GetPositionForNextFollower())
                        .WithDuration(milestoneView.FollowerFlyDurationMs)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate),
                        MiniGameView.FramePulse, default(CancellationToken)))
                    .WithVoid(() => milestoneView.Follower.RemoveFromParent());
            }
            else
            {
                flow
                    .WithVoid(() => ShowSmallExplosion(milestoneView))
                    .WithVoid(() => ShowBigExplosion(milestoneView))
                    .WithTask(() => TaskUtils.FromEventSafe(h => milestoneView.FollowerFly += h, h => milestoneView.FollowerFly -= h, StopToken))
                    .WithVoid(() => _miniGameContentView.CharacterComponent.CollectFollower(milestoneView.Follower))
                    .WithTask(() => ActionUtils.StartActionAsync(new MoveFromToPositionAction(milestoneView.Follower, milestoneView.Follower.TransformModel.Position, _miniGameContentView.CharacterComponent.GetPositionForNextFollower())
                        .WithDuration(milestoneView.FollowerFlyDurationMs)
                        .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
                        .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate),
                        MiniGameView.FramePulse, default(CancellationToken)))
                    .WithVoid(() => _miniGameContentView.CharacterComponent.ShowFollower(_followerViewsPool.TakeOne()))
                    .WithVoid(() => milestoneView.Follower.RemoveFromParent());
            }

            await flow.Run();
        }

        /// <summary>
        /// Waits for the milestone's small-explosion event, plays a pooled explosion at the
        /// follower's world position, then returns it. IsGameDead checks after each await stop
        /// further pool or view work once the game is dead.
        /// </summary>
        private async void ShowSmallExplosion(IThanksgivingMiniGameMilestoneView milestoneView)
        {
            await TaskUtils.FromEventSafe(h => milestoneView.SmallExplosion += h, h => milestoneView.SmallExplosion -= h, StopToken);

            if (IsGameDead)
            {
                return;
            }

            IThanksgivingMiniGameExplosion explosionView = _smallExplosionsViewsPool.TakeOne();
            await _miniGameContentView.ShowSmallExplosionAsync(explosionView, milestoneView.Follower.TransformModel.WorldTransform.Position);

            if (IsGameDead)
            {
                return;
            }

            _smallExplosionsViewsPool.Return(explosionView);
        }

        /// <summary>
        /// Same pattern as ShowSmallExplosion, using the big-explosion event and pool.
        /// </summary>
        private async void ShowBigExplosion(IThanksgivingMiniGameMilestoneView milestoneView)
        {
            await TaskUtils.FromEventSafe(h => milestoneView.BigExplosion += h, h => milestoneView.BigExplosion -= h, StopToken);

            if (IsGameDead)
            {
                return;
            }

            IThanksgivingMiniGameExplosion explosion = _bigExplosionsViewsPool.TakeOne();
            await _miniGameContentView.ShowBigExplosionAsync(explosion, milestoneView.Follower.TransformModel.WorldTransform.Position);

            if (IsGameDead)
            {
                return;
            }

            _bigExplosionsViewsPool.Return(explosion);
        }

        /// <summary>
        /// Scales the total duration by the ratio of the distance to the finish over the distance
        /// to the behind-finish zone. Example: character X 100, finish X 400, behind-finish X 500,
        /// total 2000 gives 2000 * 300 / 400 = 1500 ms.
        /// </summary>
        private int CalculateFromUserToFinishAnimationDurationMs(Vector2D userParticipantPosition, int totalAnimationDurationMs)
        {
            float pathFromParticipantToFinish = _miniGameContentView.TierComponent.BehindFinishZonePosition.X - userParticipantPosition.X;
            float pathFromSafeZoneToBehindFinish = _miniGameContentView.TierComponent.FinishPosition.X - userParticipantPosition.X;

            return (int)(totalAnimationDurationMs * pathFromSafeZoneToBehindFinish / pathFromParticipantToFinish);
        }

        /// <summary>
        /// Follower pool size is the remaining follower slots, capped by the milestone count.
        /// Explosion pools are capped by MiniGameExplosionsPoolLimit. Example: limit 5, 2
        /// collected, 6 milestones gives 3 followers; explosion limit 4 gives 4. Without content
        /// the pool fields are left unchanged.
        /// </summary>
        private void InitPools(int completedMilestonesCount)
        {
            if (_miniGameContentView != null)
            {
                int countCollectedFollowers = _miniGameContentView.CharacterComponent.FollowersCount;

                int completedMilestonesCountWithLimits =
                    Math.Min(_config.MiniGameFollowersLimit - countCollectedFollowers, completedMilestonesCount);

                int completedMilestonesCountWithExplosionLimits =
                    Math.Min(_config.MiniGameExplosionsPoolLimit, completedMilestonesCount);

                _followerViewsPool = new ObjectPool<IThanksgivingCharacterFollowerView>(_thanksgivingViewsFactory.CreateCharacterFollowerView,
                    completedMilestonesCountWithLimits);

                _smallExplosionsViewsPool = new ObjectPool<IThanksgivingMiniGameExplosion>(_thanksgivingViewsFactory.CreateMiniGameSmallExplosionView,
                    completedMilestonesCountWithExplosionLimits);

                _bigExplosionsViewsPool = new ObjectPool<IThanksgivingMiniGameExplosion>(_thanksgivingViewsFactory.CreateMiniGameBigExplosionView,
                    completedMilestonesCountWithExplosionLimits);
            }
        }

        #endregion //Run Logic
    }
}
