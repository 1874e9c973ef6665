/*
 * Plays the Catch and Fire mini-game's animated sequences: the path and final phases, milestone
 * and extra reward collection, and pre-round item flights. The two phase runners read the shared
 * mini-game model from the info provider and write the new collected-item count back into it. They
 * then build a Flow of view state changes, sounds and concurrent tasks that runs in the listed
 * order. The reward collectors create views through the views factory, fill them with the rewards
 * setup command and attach them to placeholders on the tier content view. Every sound goes through
 * one player obtained for the CatchAndFire modifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomModules.CatchAndFire.Common.Models;
using BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views;
using BB.Bingo.RoomModules.CatchAndFire.PreRound.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.Common
{
    internal class CatchAndFireAnimator : ICatchAndFireAnimator
    {
        /// <summary>
        /// Captured once from the info provider in the constructor, while the mini-game model is
        /// read again on each call.
        /// </summary>
        private readonly CatchAndFireConfig _config;
        private readonly ICatchAndFireInfoProvider _catchAndFireInfoProvider;
        private readonly ICatchAndFireViewsFactory _catchAndFireViewsFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
        private readonly IItemFlyAnimator _flyAnimator;
        private readonly IBingoSoundPlayer _soundPlayer;

        public CatchAndFireAnimator(ICatchAndFireInfoProvider catchAndFireInfoProvider, ICatchAndFireViewsFactory catchAndFireViewsFactory, ISetupRewardsComponentCommand setupRewardsComponentCommand, IItemFlyAnimator flyAnimator, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider)
        {
            _catchAndFireInfoProvider = catchAndFireInfoProvider;
            _catchAndFireViewsFactory = catchAndFireViewsFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
            _flyAnimator = flyAnimator;
            // Resolved once for the CatchAndFire modifier; every PlaySound and StopSound in this
            // class uses this player.
            _soundPlayer = modsSoundPlayerProvider.Provide(BingoModifiers.CatchAndFire);
            _config = catchAndFireInfoProvider.Config;
        }

        /// <summary>
        /// Animates the final phase for a level: it fills the final progress bar, drains the
        /// character's item counter and, when the bar reaches the level end, runs the end-of-tier
        /// sequence that collects the final milestone rewards and any won extra rewards.
        /// </summary>
        public Task RunFinalFlowAsync(ICatchAndFireTierContentView tierContentView, CatchAndFireLevelModel currentLevel, CancellationToken token)
        {
            CatchAndFireMiniGameModel miniGameModel = _catchAndFireInfoProvider.MiniGameModel;
            // Clamps progress to the level end, e.g. CurrentProgress 1.3 with End 1.0 gives 1.0;
            // the clamped value also decides isTierComplete.
            float toProgress = miniGameModel.CurrentProgress <= currentLevel.End ? miniGameModel.CurrentProgress : currentLevel.End;
            int startCollectedItemsCount = miniGameModel.CollectedItems;
            bool isTierRecomplete = miniGameModel.IsTierRecomplete();
            // On a tier recompletion only part of the counter is spent, sized by the progress
            // gained since PreviousProgress; otherwise it drains to the configured default.
            int endCollectedItemsCount = isTierRecomplete
                ? GetIntermediateEndCollectedItemsCount(miniGameModel, toProgress - miniGameModel.PreviousProgress)
                : _config.DefaultEndCollectedItemsCount;
            // The model is updated before the flow runs, so it already holds the end count while
            // the animation still counts down from startCollectedItemsCount.
            miniGameModel.CollectedItems = endCollectedItemsCount;
            bool isTierComplete = toProgress >= currentLevel.End;
            // Read from PreviousMap and may be null; the extra-rewards step below is skipped in
            // that case.
            CatchAndFireExtraRewardsModel extraRewards = miniGameModel.PreviousMap.GetTierExtraRewards(currentLevel.TierId);
            bool isPhaseTransition = miniGameModel.IsPhaseTransition;
            // Passed as a delegate rather than called here, so neither animation starts while the
            // flow is being built; when called, the bar fill and counter drain start together.
            IEnumerable<Task> GetFillFinalProgressBarTasks()
            {
                return new[]
                {
                    tierContentView.FinalProgressBarComponent.GetAnimatedProgressAction(toProgress, _config.FinalActionDurationMs).StartActionAsync(tierContentView.FramePulse, token),
                    tierContentView.CharacterView.GetDecreaseCollectedItemsCountAction(startCollectedItemsCount, endCollectedItemsCount, _config.MovementDurationMs, !isTierRecomplete, OnCollectedItemsCountValueChanged, 
                            () => _soundPlayer.PlaySound("sound_hide_fuel_effect", false, false, false))
                        .StartActionAsync(tierContentView.FramePulse, token)
                };
            }
            IEnumerable<Task> GetCompleteTierTasks()
            {
                return new[]
                {
                    CollectFinalMilestoneRewardsAsync(tierContentView, currentLevel, token),
                    tierContentView.FinalMilestoneView.MapFinalRewardsContainerView.SetHideRewardsStateAsync()
                };
            }

            // Steps run in the listed order, each only when its trailing flag is true or absent.
            // When isPhaseTransition is set, the entry steps (count, show, init) are replaced by
            // the transition into the final progress bar. The bar fill starts after the character
            // and milestone enter their action and reaction states, and the shooting sound is
            // stopped in the step after it. A complete tier plays the bar's finish animation and
            // then the end-of-tier sub-flow; an incomplete one just sets the bar static.
            // extraRewards.Rewards is read inside a lambda whose step is skipped when extraRewards
            // is null.
            Flow flow = new Flow(token, "FinalFlow").WithVoid(() => tierContentView.CharacterView.SetCollectedItemsCount(startCollectedItemsCount), !isPhaseTransition)
                .WithVoid(() => _soundPlayer.PlaySound("sound_show_fast", false, false, false), !isPhaseTransition)
                .WithTask(tierContentView.ShowProgressBarAsync, !isPhaseTransition)
                .WithTask(tierContentView.ActivateFinalProgressBarWithTransitionAsync, isPhaseTransition)
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_init_flow", false, false, false), !isPhaseTransition)
                .WithTask(tierContentView.CharacterView.SetInitStateAsync, !isPhaseTransition)
                .WithTask(tierContentView.CharacterView.SetStartActionStateAsync)
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_shoot", false, false, false))
                .WithVoid(tierContentView.CharacterView.SetActionState)
                .WithTask(tierContentView.FinalMilestoneView.SetStartReactionStateAsync)
                .WithVoid(() => _soundPlayer.PlaySound("sound_final_milestone_reaction", false, false, false))
                .WithVoid(tierContentView.FinalMilestoneView.SetReactionState)
                .WithVoid(tierContentView.FinalProgressBarComponent.SetActionState)
                .WithTasks(GetFillFinalProgressBarTasks)
                .WithVoid(() => _soundPlayer.StopSound("sound_character_shoot"))
                .WithVoid(tierContentView.CharacterView.SetStopActionState)
                .WithTask(tierContentView.FinalProgressBarComponent.SetFinishStateAsync, isTierComplete)
                .WithVoid(tierContentView.FinalProgressBarComponent.SetStaticState, !isTierComplete)
                .WithTask(tierContentView.FinalMilestoneView.SetEndReactionStateAsync)
                .WithVoid(tierContentView.FinalMilestoneView.SetIdleState)
                .WithFlow(new Flow(token, "EndTierGameFlow")
                    .WithVoid(tierContentView.FinalMilestoneView.MapFinalRewardsContainerView.SetUnlockState)
                    .WithTask(tierContentView.FinalMilestoneView.SetDefeatStateAsync)
                    .WithVoid(tierContentView.FinalMilestoneView.SetDefeatIdleState)
                    .WithTasks(GetCompleteTierTasks)
                    .WithTask(() => CollectExtraRewardsAsync(tierContentView, extraRewards.Rewards, currentLevel.TierId, token), extraRewards != null && extraRewards.IsWon)
                    .WithVoid(() => _soundPlayer.PlaySound("sound_character_move_fx", false, false, false))
                    .WithVoid(tierContentView.CharacterView.SetFinishState)
                    .WithTask(tierContentView.FinalMilestoneView.SetFinishStateAsync), isTierComplete);

            return flow.Run();
        }

        /// <summary>
        /// Marks the milestone collected and shows its reward component. If there are rewards,
        /// their views are created and shown one after another inside the component's placeholder,
        /// in parallel with the component's own show action. The actions are started but not
        /// awaited.
        /// </summary>
        public async Task CollectMilestoneRewardsAsync(ICatchAndFireTierContentView tierContentView, ICatchAndFireMapMilestoneView milestoneView, CatchAndFireMilestoneModel milestone, int tierId, CancellationToken token)
        {
            IReadOnlyList<RewardModel> rewards = milestone.Rewards;
            if (!rewards.IsNullOrEmpty())
            {
                OperationResult<ICatchAndFireRewardView[]> operationResult = await _catchAndFireViewsFactory.CreateMilestoneRewardViewsAsync(rewards, tierId, token);
                // Stands in when view creation does not complete, so the component still plays its
                // show action.
                AbstractAction rewardsHolderAction = EmptyAction.Instance;
                if (operationResult.IsCompleted)
                {
                    rewardsHolderAction = GetMilestoneRewardsCollectionAction(operationResult.Result, tierContentView.MilestoneRewardComponent);
                }

                _soundPlayer.PlaySound("sound_milestone_collect", false, false, true);
                milestoneView.SetCollectState();

                new Parallel(rewardsHolderAction, tierContentView.MilestoneRewardComponent.GetShowAction()).StartAction(tierContentView.FramePulse);
            }
            else
            {
                // Without rewards, the component goes straight to its shown state with no
                // animation.
                _soundPlayer.PlaySound("sound_milestone_collect", false, false, true);
                milestoneView.SetCollectState();
                tierContentView.MilestoneRewardComponent.SetShowState();
            }
        }

        /// <summary>
        /// Shows each additional reward of the final milestone in turn and removes it again
        /// afterwards. When there are no rewards, or the views were not created, it returns without
        /// sound or animation. The animation is started but not awaited.
        /// </summary>
        public async Task CollectFinalMilestoneAdditionalRewardsAsync(ICatchAndFireTierContentView tierContentView, CatchAndFireMilestoneModel milestone, int tierId, CancellationToken token)
        {
            bool isEmpty = milestone.Rewards.IsNullOrEmpty();
            if (isEmpty)
            {
                return;
            }

            OperationResult<ICatchAndFireRewardView[]> operationResult = await _catchAndFireViewsFactory.CreateFinalMilestoneAdditionalRewardViewsAsync(milestone.Rewards, tierId, token);
            if (operationResult.IsCompleted)
            {
                ICatchAndFireRewardView[] rewardViews = operationResult.Result;
                var rewardsHolderActions = new List<AbstractAction>(rewardViews.Length);
                // Rewards are staggered by index; with a 200 ms delay, rewards 0, 1 and 2 begin at
                // 0, 200 and 400 ms.
                for (int i = 0; i < rewardViews.Length; i++)
                {
                    ICatchAndFireRewardView rewardView = rewardViews[i];
                    rewardsHolderActions.Add(new Sequence(
                        new EmptyIntervalAction(_config.FinalMilestoneAdditionalRewardsFlyDelayMs * i), // delay before show
                        new FuncAction(() => tierContentView.FinalMilestoneAdditionalRewardsPlaceholder.AddChild(rewardView)), rewardView.GetShowAction(), // show reward
                        new FuncAction(() => tierContentView.FinalMilestoneAdditionalRewardsPlaceholder.RemoveChild(rewardView))));
                }

                _soundPlayer.PlaySound("sound_reward_fly", false, false, true);
                new Parallel(rewardsHolderActions).StartAction(tierContentView.FramePulse);
            }
        }

        /// <summary>
        /// Flies a pre-round item from the bff bundle target position to a character icon, at unit
        /// scale over the item's own duration; on completion that icon shows its shine state.
        /// </summary>
        public Task ShowFlyPreRoundItemViewAsync(ICatchAndFirePreRoundFlyItemView flyItemView, ICatchAndFireBffOverCardSelectionView bffOverCardSelectionView, ICatchAndFirePreRoundProgressWidgetView widget, IFramePulse framePulse, bool isPathPhase, CancellationToken token)
        {
            ControlNode targetNode;
            Vector2D targetWorldPosition;
            Action completeCallback;
            // The target node, its world position and the completion callback all come from the
            // same component, either the path-phase one or the final-phase one.
            if (isPathPhase)
            {
                ICatchAndFireProgressWidgetPathPhaseComponent pathPhaseComponent = widget.PathPhaseComponent;
                targetNode = pathPhaseComponent.CharacterIconNode;
                targetWorldPosition = pathPhaseComponent.GetCharacterIconWorldPosition();
                completeCallback = pathPhaseComponent.ShowShineCharacterIconState;
            }
            else
            {
                ICatchAndFireProgressWidgetFinalPhaseComponent finalPhaseComponent = widget.FinalPhaseComponent;
                targetNode = finalPhaseComponent.CharacterIconNode;
                targetWorldPosition = finalPhaseComponent.GetCharacterIconWorldPosition();
                completeCallback = finalPhaseComponent.ShowShineCharacterIconState;
            }

            var flyAnimationParameters = new ItemFlyAnimationParameters(bffOverCardSelectionView.GetBffBundleTargetWorldPosition(), targetWorldPosition, flyItemView.FlyItemDurationMs, Vector2D.One, completeCallback);
            return _flyAnimator.PlayFlyAnimationAsync(targetNode, flyItemView, flyAnimationParameters, token);
        }

        /// <summary>
        /// Animates the path phase: the map scrolls to the new progress while the character's
        /// counter drains, wrapped by init, move and stop states and their sounds.
        /// </summary>
        public Task RunPathFlowAsync(ICatchAndFireTierContentView tierContentView, CatchAndFireLevelModel currentLevel, CancellationToken token)
        {
            CatchAndFireMiniGameModel miniGameModel = _catchAndFireInfoProvider.MiniGameModel;
            bool isPhaseTransition = miniGameModel.IsPhaseTransition;
            // On a phase transition the map scrolls only to the level end, and only the share of
            // items matching that partial progress is spent; otherwise it scrolls to the full
            // current progress.
            float toProgress = isPhaseTransition ? currentLevel.End : miniGameModel.CurrentProgress;
            int startCollectedItemsCount = miniGameModel.CollectedItems;
            int endCollectedItemsCount = isPhaseTransition ? GetIntermediateEndCollectedItemsCount(miniGameModel, toProgress - miniGameModel.PreviousProgress) : _config.DefaultEndCollectedItemsCount;
            // A later RunFinalFlowAsync call reads this stored value as its start count.
            miniGameModel.CollectedItems = endCollectedItemsCount;
            
            // The scroll and the counter drain share MovementDurationMs, so they run side by side.
            IEnumerable<Task> GetMoveTasks()
            {
                return new[]
                {
                    tierContentView.ScrollableMapComponent.ScrollToProgressAsync(toProgress, _config.MovementDurationMs, token),
                    tierContentView.CharacterView.GetDecreaseCollectedItemsCountAction(startCollectedItemsCount, endCollectedItemsCount, _config.MovementDurationMs, !isPhaseTransition, OnCollectedItemsCountValueChanged, 
                            () => _soundPlayer.PlaySound("sound_hide_fuel_effect", false, false, false))
                        .StartActionAsync(tierContentView.FramePulse, token)
                };
            }

            Flow flow = new Flow(token, "PathFlow")
                .WithVoid(() => tierContentView.CharacterView.SetCollectedItemsCount(startCollectedItemsCount))
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_init_flow", false, false, false))
                .WithTask(tierContentView.CharacterView.SetInitStateAsync)
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_start_move", false, false, false))
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_move_fx", false, false, false))
                .WithVoid(tierContentView.CharacterView.SetMoveState)
                .WithTasks(GetMoveTasks)
                .WithVoid(() => _soundPlayer.PlaySound("sound_character_stop_move", false, false, false))
                .WithVoid(tierContentView.CharacterView.SetEndMoveState);

            return flow.Run();
        }

        /// <summary>
        /// Builds one show sequence per reward view, each delayed by MapMilestoneRewardsFlyDelayMs
        /// times its index, and groups them in a Parallel.
        /// </summary>
        private AbstractAction GetMilestoneRewardsCollectionAction(IReadOnlyList<ICatchAndFireRewardView> rewardViews, ICatchAndFireMilestoneRewardComponent rewardComponent)
        {
            var rewardsHolderActions = new List<AbstractAction>(rewardViews.Count);
            for (int i = 0; i < rewardViews.Count; i++)
            {
                ICatchAndFireRewardView rewardView = rewardViews[i];
                rewardsHolderActions.Add(new Sequence(
                    new EmptyIntervalAction(_config.MapMilestoneRewardsFlyDelayMs * i), // delay before show
                    new FuncAction(() => rewardComponent.RewardPlaceholder.AddChild(rewardView)), rewardView.GetShowAction(), // show reward
                    new FuncAction(() => rewardComponent.RewardPlaceholder.RemoveChild(rewardView))));
            }

            return new Parallel(rewardsHolderActions);
        }
        
        /// <summary>
        /// Creates the final milestone rewards container, fills it with the rewards of the level's
        /// last milestone and attaches it to its placeholder. Until it is attached the container is
        /// held only here, so each cancellation check disposes it before returning.
        /// </summary>
        private async Task CollectFinalMilestoneRewardsAsync(ICatchAndFireTierContentView tierContentView, CatchAndFireLevelModel currentLevel, CancellationToken token)
        {
            OperationResult<ICatchAndFireFinalMilestoneRewardsContainerView> operationResult = await _catchAndFireViewsFactory.CreateFinalMilestoneRewardsContainerViewAsync(currentLevel.TierId, token);
            if (operationResult.IsCancelled)
            {
                return;
            }

            ICatchAndFireFinalMilestoneRewardsContainerView finalMilestoneRewardsContainerView = operationResult.Result;
            if (token.IsCancellationRequested)
            {
                finalMilestoneRewardsContainerView.Dispose();
                return;
            }

            // Last() throws when the level has no milestones, so this step needs at least one.
            IReadOnlyList<RewardModel> rewards = currentLevel.Milestones.Last().Rewards;
            await _setupRewardsComponentCommand.ExecuteAsync(finalMilestoneRewardsContainerView.RewardsComponent, rewards, token);
            if (token.IsCancellationRequested)
            {
                finalMilestoneRewardsContainerView.Dispose();
                return;
            }

            _soundPlayer.PlaySound("sound_reward_show", false, false, true);
            _soundPlayer.PlaySound("sound_reward_fly", false, false, true);
            tierContentView.FinalMilestoneRewardsPlaceholder.AddChild(finalMilestoneRewardsContainerView);
        }

        /// <summary>
        /// Returns how many items remain after spending the share that matches
        /// intermediateProgress. Each item stands for an equal step of the progress gained since
        /// PreviousProgress, and the covered count is truncated. E.g. PreviousProgress 0,
        /// CurrentProgress 1 and 8 items give a step of 0.125; an intermediateProgress of 0.5
        /// covers 4 items, so 4 remain. Covering exactly all items returns the default.
        /// </summary>
        private int GetIntermediateEndCollectedItemsCount(CatchAndFireMiniGameModel miniGameModel, float intermediateProgress)
        {
            // At or below the default count there is nothing to split, so the default is returned.
            if (miniGameModel.CollectedItems > _config.DefaultEndCollectedItemsCount)
            {
                float intermediateProgressStep = (miniGameModel.CurrentProgress - miniGameModel.PreviousProgress) / miniGameModel.CollectedItems;
                int intermediateFilledItemsCount = (int)(intermediateProgress / intermediateProgressStep);
                if (intermediateFilledItemsCount > 0)
                {
                    return intermediateFilledItemsCount != miniGameModel.CollectedItems ? miniGameModel.CollectedItems - intermediateFilledItemsCount : _config.DefaultEndCollectedItemsCount;
                }

                // Progress below one step still spends one item, so 8 items become 7.
                return miniGameModel.CollectedItems - 1;
            }
            
            return _config.DefaultEndCollectedItemsCount;
        }

        /// <summary>
        /// Uses the same creation, cancellation and disposal pattern as
        /// CollectFinalMilestoneRewardsAsync, for the tier's extra rewards container. After
        /// attaching it, the method hides the rewards on the final progress bar and waits the
        /// container's fly duration on the frame pulse before its task completes.
        /// </summary>
        private async Task CollectExtraRewardsAsync(ICatchAndFireTierContentView tierContentView, IReadOnlyList<RewardModel> rewards, int tierId, CancellationToken token)
        {
            OperationResult<ICatchAndFireExtraRewardsContainerView> operationResult = await _catchAndFireViewsFactory.CreateExtraRewardsContainerViewAsync(tierId, token);
            if (operationResult.IsCancelled)
            {
                return;
            }

            ICatchAndFireExtraRewardsContainerView extraRewardsContainerView = operationResult.Result;
            if (token.IsCancellationRequested)
            {
                extraRewardsContainerView.Dispose();
                return;
            }

            await _setupRewardsComponentCommand.ExecuteAsync(extraRewardsContainerView.RewardsComponent, rewards, token);
            if (token.IsCancellationRequested)
            {
                extraRewardsContainerView.Dispose();
                return;
            }

            _soundPlayer.PlaySound("sound_reward_show", false, false, true);
            _soundPlayer.PlaySound("sound_reward_fly", false, false, true);
            tierContentView.ExtraRewardsPlaceholder.AddChild(extraRewardsContainerView);
            tierContentView.FinalProgressBarComponent.HideRewards();
            await MonosyneTimer.WaitSafeAsync(extraRewardsContainerView.FlyAnimationDurationMs, tierContentView.FramePulse, token);
        }

        /// <summary>
        /// Used as the value-changed callback by both counter drains; it plays a tick sound on each
        /// change.
        /// </summary>
        private void OnCollectedItemsCountValueChanged(int value)
        {
            _soundPlayer.PlaySound("sound_change_fuel_amount", false, false, true);
        }
    }
}
