/*
 * Round-summary state that shows the big-win summary view and then flies each of its rewards into
 * the summary screen. BigWinStatesFactory creates it with the rewards it claimed for the
 * BigWinJackpot and JackpotWheel events. On entry it builds the view asynchronously, attaches it
 * to the state view, and then runs a flow that shows the view and animates the rewards.
 * Cancellation at any checkpoint leads straight to DoExit. On exit the view is hidden, unless the
 * state was cancelled.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.BigWin.Common;
using BB.Bingo.RoomModules.BigWin.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary
{
    internal class BigWinState : RoundSummaryState<IBigWinStateView>
    {
        private readonly RoundSummaryStateParameters _parameters;
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly IBigWinViewsFactory _bigWinViewsFactory;

        public BigWinState(
            RoundSummaryStateParameters parameters,
            IUiFactory uiFactory,
            IRoundSummaryRewardsAnimationsFactory animationsFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IBigWinViewsFactory bigWinViewsFactory) 
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _animationsFactory = animationsFactory;
            _bigWinViewsFactory = bigWinViewsFactory;
        }

        /// <summary>
        /// Returns 73, the same order value that BigWinWheelState returns.
        /// </summary>
        public override int Order => 73;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A cancellation that arrives during base entering exits before any view is created.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            var operationOfsAbstractResult = await _bigWinViewsFactory.CreateSummaryViewAsync(CancellationToken);

            // Only a completed result carries a view to attach.
            if (operationOfsAbstractResult.IsCompleted)
            {
                var summaryView = operationOfsAbstractResult.Result;
                StateView.SetBigWinView(summaryView);
            }

            // Exits if the view operation was cancelled or if the state's own token has fired
            // since the await.
            if (operationOfsAbstractResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            // The show step and the rewards step are added in this order to a flow that runs on
            // the state's token. DoExit follows once the flow returns.
            await new Flow(CancellationToken, "BigWinFlow")
                .WithTask(StateView.ShowBigWinAsync)
                .WithTask(() => ShowRewardsAsync(_parameters.Rewards))
                .Run();

            DoExit();
        }

        protected override async Task OnExitingAsync()
        {
            // When the state is cancelled, the hide animation is skipped and only the base exit
            // runs.
            if (!CancellationToken.IsCancellationRequested)
            {
                await StateView.HideBigWinAsync();
            }

            await base.OnExitingAsync();
        }

        private async Task ShowRewardsAsync(IEnumerable<RewardModel> rewards)
        {
            // Rewards animate one at a time, each awaited before the next starts. The token is
            // checked after each one, so a cancel stops the rest. An empty collection animates
            // nothing.
            foreach (var rewardModel in rewards)
            {
                await _animationsFactory.CreateAccuredFlyRewardAnimation(rewardModel, View, RoundSummaryContext, true)
                    .StartActionAsync(FramePulse, CancellationToken);

                if (CancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
        }
    }
}
