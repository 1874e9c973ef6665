/*
 * Runs the round summary step for a Doors win. It creates the win view, puts it into the frame
 * state view and builds a Flow: show the frame, then show and accrue credits. After that it either
 * shows the reward container and hides the door, or flies the chest rewards, hides the chest with
 * the door and waits, or adds nothing more. After the flow it calls DoExit, but if creating the
 * view is cancelled it calls DoFinish and returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Doors.Common;
using BB.Bingo.RoomModules.Doors.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Doors.RoundSummary
{
    internal class DoorsWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Pause after the chest and door hide, so the chest branch does not exit the state at
        /// once.
        /// </summary>
        private const int DelayBeforeHidingMs = 1000;
        
        private readonly DoorsWinStateParameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IDoorsViewsFactory _doorsViewsFactory;
        private readonly IRewardViewFactory _rewardViewFactory;

        /// <summary>
        /// Set in OnEnteringAsync before the flow is built; every helper step relies on it.
        /// </summary>
        private IDoorsSummaryWinView _modView;

        public DoorsWinState(DoorsWinStateParameters parameters, IUiFactory uiFactory, IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IDoorsViewsFactory doorsViewsFactory, IRewardViewFactory rewardViewFactory) :
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
            _doorsViewsFactory = doorsViewsFactory;
            _rewardViewFactory = rewardViewFactory;
        }

        public override int Order => 17;
        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            var result = await _doorsViewsFactory.CreateSummaryWinViewAsync(CancellationToken);
            if (result.IsCancelled)
            {
                DoFinish();
                return;
            }

            _modView = result.Result;
            StateView.SetView(_modView);
            // The win view also serves as the fly reward container, so accrued reward animations
            // use its start and announce points.
            StateView.SetFlyRewardContainer(_modView);
            var flow = new Flow(CancellationToken, nameof(DoorsWinState))
                .WithTask(StateView.ShowAsync)
                .WithTask(ShowCreditRewardsAsync);

            // A reward container takes precedence: when one is present, chest rewards are not
            // shown in this state even if the list is not empty.
            if (_parameters.HasRewardContainer)
            {
                flow
                    .WithTask(ShowRewardContainerAsync)
                    .WithTask(HideDoorAsync);
            }
            else if (_parameters.ChestRewards.Any())
            {
                flow
                    .WithTask(ShowPromoChestRewardsAsync)
                    .WithTask(HideChestWithDoorAsync)
                    .WithTask(() => MonosyneTimer.WaitSafeAsync(DelayBeforeHidingMs, FramePulse, CancellationToken));
            }

            await flow.Run();
            DoExit();
        }

        /// <summary>
        /// Chooses which door animation ends the credits step using the same conditions as
        /// OnEnteringAsync.
        /// </summary>
        private Task ShowCreditRewardsAsync()
        {
            // The amount text is set before the show animation starts, so it appears with the
            // right value.
            _modView.SetCreditsAmountReward(_parameters.CreditReward.Amount);

            // Captured so the show animation keeps running while the flow waits for CreditsReached
            // and plays the accrued animation; it is awaited afterwards so the hide never starts
            // before the show has finished.
            Task showCreditsTask = null;
            var flow = new Flow(CancellationToken, nameof(ShowCreditRewardsAsync))
                .WithVoid(() => showCreditsTask = _modView.ShowCreditsRewardAsync())
                .WithTask(WaitForCreditsReachedAsync)
                .WithTask(() => ActionUtils.StartActionAsync(_animationsFactory.CreateAccuredRewardAnimation(_parameters.CreditReward, View, RoundSummaryContext), FramePulse))
                .WithTask(() => showCreditsTask);

            // With a reward container or chests still to come, only the credits are hidden and the
            // door stays; otherwise the door closes together with the credits.
            if (_parameters.HasRewardContainer || _parameters.ChestRewards.Any())
            {
                flow
                    .WithTask(_modView.HideCreditsRewardAsync);
            }
            else
            {
                flow
                    .WithTask(HideCreditWithDoorAsync);
            }

            return flow.Run();
        }

        private async Task WaitForCreditsReachedAsync()
        {
            try
            {
                // Completes when the view's credit_update event fires.
                await TaskUtils.FromEvent(
                    (e) => _modView.CreditsReached += e,
                    (e) => _modView.CreditsReached -= e,
                    CancellationToken);
            }
            catch (OperationCanceledException)
            {
            }
        }
        
        private Task ShowPromoChestRewardsAsync()
        {
            Task<IReadOnlyList<AbstractAction>> chestAnimationsTask = null;
            // The third step reads Result from the task created in the first step, so the
            // animations must finish building before the chest show ends.
            return new Flow(CancellationToken, nameof(ShowPromoChestRewardsAsync))
                .WithTask(() => chestAnimationsTask = GetChestAnimationsAsync(_parameters.ChestRewards))
                .WithTask(()=> _modView.ShowChestRewardAsync(FramePulse, CancellationToken))
                .WithTask(()=> ActionUtils.StartActionAsync(new Sequence(chestAnimationsTask.Result), FramePulse, CancellationToken))
                .Run();
        }

        private Task<IReadOnlyList<AbstractAction>> GetChestAnimationsAsync(IReadOnlyList<RewardModel> rewards)
        {
            return _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(rewards, View, RoundSummaryContext, CancellationToken, true);
        }
        
        private Task HideDoorAsync()
        {
            return _modView.HideDoorAsync();
        }
        
        private Task HideChestWithDoorAsync()
        {
            return _modView.HideChestWithDoorAsync();
        }
        
        private Task HideCreditWithDoorAsync()
        {
            return _modView.HideCreditWithDoorAsync();
        }

        private async Task ShowRewardContainerAsync()
        {
            var result = await _doorsViewsFactory.CreateRewardContainerStateViewAsync(CancellationToken);
            // When the container view is not completed, nothing is shown and the flow goes
            // straight on to HideDoorAsync.
            if (!result.IsCompleted)
            {
                return;
            }
            
            var stateModView = result.Result;
            var stateRewardView = _rewardViewFactory.Create(_parameters.RewardContainer, null);
            stateModView.SetRewardContainerView(stateRewardView);
            // Places the container under the win view's announce placeholder.
            _modView.SetStateRewardView(stateModView);
            await stateModView.ShowRewardContainerAsync();
        }
    }
}
