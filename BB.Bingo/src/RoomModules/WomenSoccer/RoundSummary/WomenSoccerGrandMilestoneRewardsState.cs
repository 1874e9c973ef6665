/*
 * Shows the grand milestone rewards screen of a round summary for one mode and tier. After the
 * base entry, the state asks the women soccer views factory for the grand milestone view and
 * installs it into the frame state view. It then runs a flow that starts the view's show
 * animation, waits for the view's ReadyToShowRewards event, plays the supplied rewards into the
 * view's list placeholder, and awaits the animation. Every early return calls DoExit or DoFinish,
 * and the normal path ends with DoExit.
 */
using System;
using System.Threading.Tasks;
using Core;
using Core.Utils;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.WomenSoccer.Common;
using BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;
using BB.Commands;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary
{
    internal class WomenSoccerGrandMilestoneRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Holds the mode index and tier used to build the view, plus the rewards this screen
        /// displays.
        /// </summary>
        private readonly Parameters _parameters;
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        /// <summary>
        /// Factory for the rewards-list command, called once per entry with the current View and
        /// RoundSummaryContext.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public WomenSoccerGrandMilestoneRewardsState(Parameters parameters, IUiFactory uiFactory, 
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IWomenSoccerViewsFactory womenSoccerViewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc) : 
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        /// <summary>
        /// The progress state uses 54 and the milestones state 55, so this is the highest of the
        /// three women soccer summary states.
        /// </summary>
        public override int Order => 56;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            // Leaves before any view is requested if cancellation arrived while the base entry was
            // running.
            if(CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            OperationResult<IWomenSoccerSummaryGrandMilestoneRewardsView> createMilestonesRewardsViewResult =
                await _womenSoccerViewsFactory.CreateSummaryGrandMilestoneRewardsViewAsync(
                _parameters.ModeIndex, _parameters.TierNumber, CancellationToken);
            
            // A cancelled creation yields no view, so there is nothing to dispose here.
            if(createMilestonesRewardsViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }
            
            IWomenSoccerSummaryGrandMilestoneRewardsView modView = createMilestonesRewardsViewResult.Result;

            // The view exists but has not yet been passed to StateView, so this state disposes it
            // itself before finishing.
            if (CancellationToken.IsCancellationRequested)
            {
                modView.Dispose();
                DoFinish();
                return;
            }
            
            StateView.SetView(modView);
            StateView.Static();
            
            RoundSummaryShowRewardsListsCommand showRewardsCommand = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);
            
            // This is a placeholder until the first flow step assigns the ShowAsync task. The last
            // step's lambda reads the captured variable when it runs, so it awaits that task
            // rather than this completed one.
            var showStateTask = Task.CompletedTask;
            
            // The task is built before the flow starts. If FromEventSafe attaches the handler at
            // once, a ReadyToShowRewards raised early in ShowAsync is still caught. The token lets
            // the wait end on cancellation.
            Task waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                handler => modView.ReadyToShowRewards += handler,
                handler => modView.ReadyToShowRewards -= handler,
                CancellationToken);
            
            // The show task is started in the first step but only awaited in the last. Assuming
            // Flow runs steps in the order added, the animation keeps running while the readiness
            // wait and the reward list play.
            await new Flow(CancellationToken, "ShowGrandMilestoneRewardsFlow")
                .WithVoid(() => showStateTask = modView.ShowAsync())
                .WithTask(() => waitReadyToShowRewardsEventTask)
                .WithTask(() => showRewardsCommand.ExecuteAsync(
                    modView.RewardsListPlaceholder,
                    _parameters.ShowingRewards,
                    FramePulse,
                    RoundSummaryShowRewardsCommandConfig.Default,
                    CancellationToken))
                .WithTask(() => showStateTask)
                .Run();

            DoExit();
        }
        
        public class Parameters : RoundSummaryStateParameters   
        {
            public readonly int ModeIndex;
            public readonly int TierNumber;
            public readonly System.Collections.Generic.IReadOnlyCollection<Features.Models.Rewards.RewardModel> ShowingRewards;
            /// <summary>
            /// The base receives an empty reward collection. The rewards for this screen travel in
            /// ShowingRewards and reach only the show-rewards command.
            /// </summary>
            public Parameters(int modeIndex, int tierNumber, System.Collections.Generic.IReadOnlyCollection<Features.Models.Rewards.RewardModel> showingRewards) 
                : base(Array<Features.Models.Rewards.RewardModel>.Empty)
            {
                ModeIndex = modeIndex;
                TierNumber = tierNumber;
                ShowingRewards = showingRewards;
            }
        }
    }
}
