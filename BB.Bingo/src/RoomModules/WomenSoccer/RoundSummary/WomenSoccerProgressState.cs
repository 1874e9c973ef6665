/*
 * Shows the women soccer progress view in the round summary. After the base entry, it creates the
 * progress view for the mode, installs it in the frame state view, and awaits ShowProgressAsync
 * with the ball count before calling DoExit. Cancellation before or during view creation ends the
 * state with DoFinish instead.
 */
using System.Threading.Tasks;
using Core;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary
{
    internal class WomenSoccerProgressState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;

        public WomenSoccerProgressState(Parameters parameters, IUiFactory uiFactory, 
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IWomenSoccerViewsFactory womenSoccerViewsFactory) : 
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
        }

        /// <summary>
        /// The lowest of the three women soccer summary states; the milestones state uses 55 and
        /// the grand milestone state 56.
        /// </summary>
        public override int Order => 54;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            if (CancellationToken.IsCancellationRequested)
            {
                DoFinish();
                return;
            }

            OperationResult<IWomenSoccerSummaryProgressView> createProgressViewResult =
                await _womenSoccerViewsFactory.CreateSummaryProgressViewAsync(_parameters.ModeIndex, CancellationToken);
            
            // A cancelled creation has no view to install, so the state finishes straight away.
            if (createProgressViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            IWomenSoccerSummaryProgressView progressView = createProgressViewResult.Result;

            StateView.SetView(progressView);
            StateView.Static();

            // The state exits only after the progress animation for BallsCount completes.
            await progressView.ShowProgressAsync(_parameters.BallsCount);

            DoExit();
        }
        
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly int ModeIndex;
            public readonly int BallsCount;

            /// <summary>
            /// The state shows progress rather than rewards, so the base receives an empty reward
            /// array.
            /// </summary>
            public Parameters(int modeIndex, int ballsCount) : base(System.Array.Empty<Features.Models.Rewards.RewardModel>())
            {
                ModeIndex = modeIndex;
                BallsCount = ballsCount;
            }
        }
    }
}
