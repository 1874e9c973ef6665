/*
 * Round-summary state that builds one chest container per container reward, puts the matching
 * reward view inside each, and plays a win presentation in which every container's hide animation
 * runs together. After the base entering logic it creates the state view with the fast-mode flag
 * and attaches it. A Flow then creates all container views before showing the frame and rewards in
 * parallel. Creation fills a shared list with each container's hide action, which the show step
 * runs as one parallel action. A cancelled view request finishes the state instead of exiting.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne.Utils;

#nullable enable

namespace BB.Bingo.RoomModules.Bee.RoundSummary
{
    internal class BeeRewardContainersState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly IBeeViewsFactory _beeViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IBeeAnimator _beeAnimator;
        private readonly Parameters _parameters;

        /// <summary>
        /// Assigned and attached before the Flow runs because CreateRewardAsync writes each
        /// container into it by index.
        /// </summary>
        private IBeeRewardContainersStateView _modView = null!;

        public BeeRewardContainersState(
            IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBeeViewsFactory beeViewsFactory,
            IRewardViewFactory rewardViewFactory,
            IBeeAnimator beeAnimator,
            Parameters parameters) 
            : base(parameters, uiFactory, itemsHandlers)
        {
            _beeViewsFactory = beeViewsFactory;
            _rewardViewFactory = rewardViewFactory;
            _parameters = parameters;
            _beeAnimator = beeAnimator;
        }

        /// <summary>
        /// One below the 29 returned by BeeProgressState.
        /// </summary>
        public override int Order => 28;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var viewResult = await _beeViewsFactory.CreateRewardContainersStateViewAsync(_parameters.IsFastModeActive, CancellationToken);
            if (viewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = viewResult.Result;
            StateView.SetView(_modView);

            // Shared between the creation and show steps: creation adds one hide action per
            // created container, and ShowRewardsAsync plays them all.
            var rewardActions = new List<Monosyne.Actions.AbstractAction>();
            await new Flow(CancellationToken, "BeeWinState")
                .WithTask(() => CreateRewardsAsync(rewardActions))
                .WithTask(() => Task.WhenAll(
                    StateView.ShowAsync(),
                    ShowRewardsAsync(rewardActions)))
                .Run();

            DoExit();
        }

        private Task CreateRewardsAsync(List<Monosyne.Actions.AbstractAction> rewardActions)
        {
            var rewards = _parameters.ContainerRewards;
            // One factory delegate per container reward, in list order; with no container rewards
            // the array is empty and no container is created.
            var createRewardViewFuncs = new Func<Task<OperationResult<IBeeChestRewardContainerView>>>[rewards.Count];

            rewards.ForEach((reward, index) =>
            {
                // The lambda captures this iteration's reward and index, so each delegate builds
                // and places its own slot when invoked.
                createRewardViewFuncs[index] = () => CreateRewardAsync(rewardActions, reward, index);
            });

            return TransactionsFacade.CreateAllOrDisposeAsync(CancellationToken, createRewardViewFuncs);
        }

        private async Task<OperationResult<IBeeChestRewardContainerView>> CreateRewardAsync(List<Monosyne.Actions.AbstractAction> rewardActions,
            RewardModel rewardModel, int rewardIndex)
        {
            // Requests the reward content view and the chest container view as one pair through
            // TransactionsFacade.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _rewardViewFactory.CreateAsync(rewardModel, CancellationToken),
                () => _beeViewsFactory.CreateChestRewardContainerViewAsync(CancellationToken), CancellationToken);

            if (result.IsCancelled)
                return new OperationResult<IBeeChestRewardContainerView>();
            
            var (contentView, rewardContainerView) = result.Result;
            
            rewardContainerView.SetRewardContainerView(contentView);
            // The hide action is collected now but only started in ShowRewardsAsync.
            rewardActions.Add(_beeAnimator.GetSummaryRewardHideAction(rewardContainerView));
            _modView.SetReward(rewardIndex, rewardContainerView);

            return new OperationResult<IBeeChestRewardContainerView>(rewardContainerView);
        }

        private Task ShowRewardsAsync(List<Monosyne.Actions.AbstractAction> rewardActions)
        {
            Task? showWinPopupTask = default;
            // The win popup is started in the first step without being awaited and only awaited in
            // the last. It keeps playing while the state waits for the view's
            // RewardAnimationStarted event and then runs every collected hide action in parallel.
            return new Flow(CancellationToken, nameof(ShowRewardsAsync))
                .WithVoid(() => showWinPopupTask = _modView.ShowWinAsync())
                .WithTask(() => TaskUtils.FromEventSafe<System.Action>(a => _modView.RewardAnimationStarted += a,
                    a => _modView.RewardAnimationStarted -= a, CancellationToken))
                .WithTask(() => new Monosyne.Actions.Parallel(rewardActions).StartActionAsync(FramePulse, CancellationToken))
                .WithTask(() => showWinPopupTask)
                .Run();
        }

        public class Parameters : RoundSummaryStateParameters
        {
            /// <summary>
            /// An item's index is the slot it gets in the view; this list is separate from the
            /// rewards passed to the base.
            /// </summary>
            public readonly IReadOnlyList<RewardModel> ContainerRewards;
            public readonly BeeConfig Config;
            public readonly bool IsFastModeActive;
            
            public Parameters(
                IReadOnlyCollection<RewardModel> rewards,
                IReadOnlyList<RewardModel> containerRewards,
                BeeConfig config,
                bool isFastModeActive) 
                : base(rewards)
            {
                ContainerRewards = containerRewards;
                Config = config;
                IsFastModeActive = isFastModeActive;
            }
        }
    }
}
