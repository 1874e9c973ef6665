/*
 * Runs the round-summary state that shows the bee win screen, with one row per summary reward, and
 * animates those rewards. On entry it creates the win view and writes the progress values. It then
 * builds reward rows while collecting animation actions into one shared list. Finally it shows the
 * frame while a nested flow starts the win popup, waits for the view's reward-animation event and
 * plays every collected action in parallel. If creating the view is cancelled, the state finishes;
 * otherwise it exits after the flows complete. For credit and powerup rewards, the model's Amount
 * is overwritten with the amount from the reward amounts set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core.Utils;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Bee.RoundSummary
{
    internal class BeeWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Progress and AdditionalProgress are written into the view before any reward is shown.
        /// ModeIndex is passed to ShowWinAsync.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyList<RewardModel> SummaryRewards;
            public readonly BeeRewardAmountsSet RewardAmountsSet;
            public readonly BeeConfig Config;
            public readonly int Progress;
            public readonly int AdditionalProgress;
            public readonly bool IsFastModeActive;
            public readonly int ModeIndex;

            public Parameters(IReadOnlyCollection<RewardModel> rewards,
                              IReadOnlyList<RewardModel> summaryRewards,
                              BeeConfig config,
                              int progress,
                              int additionalProgress,
                              BeeRewardAmountsSet rewardAmountsSet,
                              bool isFastModeActive,
                              int modeIndex)
                : base(rewards)
            {
                SummaryRewards = summaryRewards;
                RewardAmountsSet = rewardAmountsSet;
                Config = config;
                Progress = progress;
                AdditionalProgress = additionalProgress;
                IsFastModeActive = isFastModeActive;
                ModeIndex = modeIndex;
            }
        }

        private readonly IBeeViewsFactory _beeViewsFactory;
        private readonly IBeeAnimator _beeAnimator;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRoundSummaryRewardsAnimationsFactory _summaryRewardsAnimationsFactory;
        /// <summary>
        /// Assigned only in OnEnteringAsync after the view is created. Every other method reads it,
        /// so they must run after that point.
        /// </summary>
        private IBeeWinStateView _modView;
        private readonly Parameters _parameters;

        public BeeWinState(IUiFactory uiFactory,
                           IRoundSummaryCollectItemsHandler[] itemsHandlers,
                           IBeeViewsFactory beeViewsFactory,
                           IRewardViewFactory rewardViewFactory,
                           IBeeAnimator beeAnimator, 
                           IRoundSummaryRewardsAnimationsFactory summaryRewardsAnimationsFactory,
                           Parameters parameters)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _beeViewsFactory = beeViewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _beeAnimator = beeAnimator;
            _summaryRewardsAnimationsFactory = summaryRewardsAnimationsFactory;
            _parameters = parameters;
        }

        public override int Order => 27;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            var createWinStateViewOperationResult = await _beeViewsFactory.CreateWinStateViewAsync(_parameters.IsFastModeActive, CancellationToken);

            // On cancellation the state finishes instead of exiting, and nothing below runs, so
            // _modView stays unassigned.
            if (createWinStateViewOperationResult.IsCancelled)
            {
                DoFinish();
                return;
            } 

            _modView = createWinStateViewOperationResult.Result;
            _modView.SetProgress(_parameters.Progress);
            _modView.SetAdditionalProgress(_parameters.AdditionalProgress);
            StateView.SetView(_modView);
            // Shared list: CreateAndSetRewardsAsync appends to it and ShowSummaryRewardsAsync
            // wraps it in one Parallel action, so the first task has to complete before the second
            // reads it.
            var rewardActions = new List<AbstractAction>();
            await new Flow(CancellationToken, nameof(BeeWinState))
                  .WithTask(() => CreateAndSetRewardsAsync(rewardActions))
                  .WithTask(() => Task.WhenAll(StateView.ShowAsync(),
                                               ShowSummaryRewardsAsync(rewardActions)))
                  .Run();
            DoExit();
        }
        
        private async Task CreateAndSetRewardsAsync(List<AbstractAction> rewardActions)
        {
            var rewards = _parameters.SummaryRewards;
            // Rows are built one at a time; each awaits its views before the next starts, so
            // rowIndex always equals the reward's position in SummaryRewards.
            for (var rowIndex = 0; rowIndex < rewards.Count; rowIndex++)
            {
                // Per-iteration copy for the lambda below, because the for variable is shared
                // across iterations.
                var index = rowIndex;
                var currentRewardModel = rewards[index];
                // Creates the container view and the reward view together. On cancellation the
                // method returns: rows already set stay, and the combined powerup animation is
                // never added.
                var createViewsResult = await TransactionsFacade.CreateAllOrDisposeAsync(() => _beeViewsFactory.CreateRewardContainerViewAsync(CancellationToken),
                                                                   () => _rewardViewFactory.CreateAsync(rewards[index],
                                                                                           CancellationToken),
                                                                   CancellationToken);
                if (createViewsResult.IsCancelled)
                {
                    return;
                }
                var (rewardContainerView, rewardView) = createViewsResult.Result;
                var rewardAmount = _parameters.RewardAmountsSet.GetRewardAmount(currentRewardModel);

                rewardContainerView.SetReward(rewardView);
                rewardContainerView.SetCount(rewardAmount);
                
                // Credits and powerups get fly actions. The model's Amount is replaced with the
                // set's amount before the action is built, so later readers of this model see that
                // value. Other types get only a hide action.
                if (currentRewardModel.Type.In(RewardType.Credits, RewardType.Powerups))
                {
                    currentRewardModel.Amount = rewardAmount;
                    await AdjustFlyRewardAsync(rewardActions, currentRewardModel, rewardContainerView, rewardView);
                }
                else
                {
                    rewardActions.Add(_beeAnimator.GetSummaryRewardHideAction(rewardContainerView));
                }

                _modView.SetReward(rowIndex, rewardContainerView);
            }

            // All powerups share one accrued animation. Their amounts are summed and written onto
            // the first powerup model. Example: powerups with amounts 3 and 5 give the first model
            // an Amount of 8, replacing the 3 set in the loop.
            var powerRewards = rewards.Where(r => r.Type == RewardType.Powerups).ToList();

            if (powerRewards.Any())
            {
                long amount = 0;
                powerRewards.ForEach(r => amount += _parameters.RewardAmountsSet.GetRewardAmount(r));
                var accumulatedPowerRewardModel = powerRewards.First();
                accumulatedPowerRewardModel.Amount = amount;
                rewardActions.Add(_summaryRewardsAnimationsFactory.CreateAccuredRewardAnimation(accumulatedPowerRewardModel,
                                                                                                View,
                                                                                                RoundSummaryContext));
            }
        }
        
        /// <summary>
        /// Adds up to three actions for one reward. First, a fly to the credit or powerup
        /// placeholder that uses the explosion flip book. Second, a blink reset on the frame
        /// component for the reward type. Third, for credits only, an accrued-reward animation. If
        /// creating the explosion view is cancelled, none are added and the row gets no animation
        /// at all.
        /// </summary>
        private async Task AdjustFlyRewardAsync(List<AbstractAction> rewardActions, 
                                                RewardModel currentRewardModel,
                                                IBeeRewardContainerView rewardContainerView,
                                                IContentView rewardView)
        {
            var createExplosionView = await _beeViewsFactory.CreateRewardExplosionStateViewAsync(CancellationToken);

            if (createExplosionView.IsCancelled)
            {
                return;
            }

            var isCreditReward = currentRewardModel.Type == RewardType.Credits;
            var flipBook = createExplosionView.Result;
            rewardActions.Add(_beeAnimator.GetSummaryRewardsFlyAction(isCreditReward ? _modView.CreditFlyPlaceholder : _modView.PowerupFlyPlaceholder,
                                                                      rewardContainerView,
                                                                      rewardView,
                                                                      flipBook,
                                                                      _parameters.Config.SummaryRewardFlyDurationMs));
            rewardActions.Add(new FuncIntervalAction(() => View.GetComponent(currentRewardModel.Type).ShowBlink(false), true));
            // Powerups are skipped here because their accrued animation is created once for all of
            // them after the row loop.
            if (isCreditReward)
            {
                rewardActions.Add(_summaryRewardsAnimationsFactory.CreateAccuredRewardAnimation(currentRewardModel,
                                                                                               View,
                                                                                               RoundSummaryContext));
            }
        }
        
        private Task ShowSummaryRewardsAsync(List<AbstractAction> rewardsFlyActions)
        {
            // Subscribes before the flow runs, so an event raised while the popup is starting is
            // not missed.
            var waitForRewardAnimationStartedEventTask = TaskUtils.FromEventSafe(action => _modView.RewardAnimationStarted += action,
                                                                                 action => _modView.RewardAnimationStarted -= action,
                                                                                 CancellationToken);
            // Set by the first step and awaited only by the last, so the popup keeps running while
            // the flow waits for the event and plays the actions.
            Task winPopupResult = null;
            return new Flow(CancellationToken, nameof(ShowSummaryRewardsAsync))
                  .WithVoid(() => winPopupResult =  _modView.ShowWinAsync(_parameters.ModeIndex))
                  .WithTask(() => waitForRewardAnimationStartedEventTask)
                  .WithTask(() => ActionUtils.StartActionAsync(new Monosyne.Actions.Parallel(rewardsFlyActions),
                                                               FramePulse,
                                                               CancellationToken))
                  .WithTask(() => winPopupResult)
                  .Run();
        }
    }
}
