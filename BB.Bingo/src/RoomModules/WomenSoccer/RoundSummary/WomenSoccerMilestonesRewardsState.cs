/*
 * Shows the milestones rewards screen of a round summary for one mode, passing whether the boost
 * was active to the view's show animation. The state creates the milestones view through the women
 * soccer views factory and sets it on the frame state view. It then runs a flow: start ShowAsync,
 * wait for ReadyToShowRewards, execute the rewards-list command into RewardsListPlaceholder, then
 * await the show task. Cancellation is checked before creation, after creation, and once the view
 * exists; each case ends through DoExit or DoFinish.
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
    internal class WomenSoccerMilestonesRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters _parameters;
        /// <summary>
        /// Creates the milestones view for a mode index; unlike the grand milestone state, no tier
        /// is passed.
        /// </summary>
        private readonly IWomenSoccerViewsFactory _womenSoccerViewsFactory;
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public WomenSoccerMilestonesRewardsState(Parameters parameters, IUiFactory uiFactory, 
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IWomenSoccerViewsFactory womenSoccerViewsFactory,
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc) : 
            base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _womenSoccerViewsFactory = womenSoccerViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        /// <summary>
        /// Sits between the progress state's 54 and the grand milestone state's 56.
        /// </summary>
        public override int Order => 55;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            
            // This is the only cancellation path that uses DoExit rather than DoFinish, because no
            // view has been requested yet.
            if(CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }
            
            OperationResult<IWomenSoccerSummaryMilestonesRewardsView> createMilestonesRewardsViewResult =
                    await _womenSoccerViewsFactory.CreateSummaryMilestonesRewardsViewAsync(
                        _parameters.ModeIndex, CancellationToken);

            // A cancelled creation result carries no view, so the state finishes without cleanup.
            if(createMilestonesRewardsViewResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            IWomenSoccerSummaryMilestonesRewardsView modView = createMilestonesRewardsViewResult.Result;

            // The view has not been handed to StateView yet, so it must be disposed here or
            // nothing else would release it.
            if (CancellationToken.IsCancellationRequested)
            {
                modView.Dispose();
                DoFinish();
                return;
            }
            
            StateView.SetView(modView);
            StateView.Static();
            
            RoundSummaryShowRewardsListsCommand showRewardsCommand = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);

            // The first flow step overwrites this value with the real ShowAsync task. The closure
            // in the final step reads the variable late, so it awaits the assigned task.
            var showStateTask = Task.CompletedTask;
            
            // Subscribing before the flow begins lets an early ReadyToShowRewards be observed,
            // provided FromEventSafe attaches the handler when called.
            Task waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                handler => modView.ReadyToShowRewards += handler,
                handler => modView.ReadyToShowRewards -= handler,
                CancellationToken);
            
            // IsBoostActive only changes how the view animates; the rewards list gets the same
            // ShowingRewards either way.
            await new Flow(CancellationToken, "ShowMilestonesRewardsFlow")
                .WithVoid(() => showStateTask = modView.ShowAsync(_parameters.IsBoostActive))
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
            public readonly bool IsBoostActive;
            public readonly System.Collections.Generic.IReadOnlyCollection<Features.Models.Rewards.RewardModel> ShowingRewards;
            /// <summary>
            /// The base is given an empty reward array; ShowingRewards carries the rewards used by
            /// the command.
            /// </summary>
            public Parameters(int modeIndex, bool isBoostActive, System.Collections.Generic.IReadOnlyCollection<Features.Models.Rewards.RewardModel> showingRewards) 
                : base(Array<Features.Models.Rewards.RewardModel>.Empty)
            {
                ModeIndex = modeIndex;
                IsBoostActive = isBoostActive;
                ShowingRewards = showingRewards;
            }
        }
    }
}
