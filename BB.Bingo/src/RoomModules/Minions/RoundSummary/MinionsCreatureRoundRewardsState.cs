/*
 * Runs the round summary step that shows the creature round rewards. On entry it loads a dedicated
 * view and places it in the shared frame view. It then plays the view's show sequence and fills
 * the view's placeholder with the reward list. The list is rendered by a show-rewards command
 * built by an injected factory from the summary view and context, using the creature rewards
 * carried in Parameters. Cancellation seen at any await point leads straight to DoExit.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Commands.ShowRewards;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Minions.Common;
using BB.Bingo.RoomModules.Minions.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Utils;
using Core;
using Core.Utils;


namespace BB.Bingo.RoomModules.Minions.RoundSummary
{
    internal class MinionsCreatureRoundRewardsState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly Parameters                                                                                      _parameters;
        private readonly IMinionsViewsFactory                                                                            _minionsViewsFactory;
        /// <summary>
        /// Factory for the command that renders reward lists, called once per entry with the base
        /// class's View and RoundSummaryContext.
        /// </summary>
        private readonly Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> _createShowRewardsListsCommandFunc;

        public MinionsCreatureRoundRewardsState(
            Parameters                                                                                      parameters, 
            IUiFactory                                                                                      uiFactory,
            IRoundSummaryCollectItemsHandler[]                                                              itemsHandlers,
            IMinionsViewsFactory                                                                            minionsViewsFactory, 
            Func<IRoundSummaryView, RoundSummaryContext, RoundSummaryShowRewardsListsCommand> createShowRewardsListsCommandFunc) 
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters                  = parameters;
            _minionsViewsFactory         = minionsViewsFactory;
            _createShowRewardsListsCommandFunc = createShowRewardsListsCommandFunc;
        }

        public override int Order => 1;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // Checked after the base entry so the view is not loaded when the state was already
            // cancelled.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var creatureRoundRewardsViewResult = await _minionsViewsFactory.CreateCreatureRoundRewardsViewAsync(CancellationToken);
            if (creatureRoundRewardsViewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                // A cancelled load may still have produced a view, so it is disposed here before
                // exiting rather than left unattached.
                creatureRoundRewardsViewResult.DisposeIfCompleted();
                DoExit();
                return;
            }

            var roundRewardsView = creatureRoundRewardsViewResult.Result;
            StateView.SetView(roundRewardsView);
            StateView.Static();

            await ShowRoundRewardsAsync(roundRewardsView);
            // Exits after the reward flow ends, as the early-return paths do, so every entry that
            // does not throw ends in DoExit.
            DoExit();
        }

        private Task ShowRoundRewardsAsync(IMinionsCreatureRoundRewardsView creatureRoundRewardsView)
        {
            // The command is created up front, but ExecuteAsync is only invoked from inside the
            // flow.
            var showRewardsCommand            = _createShowRewardsListsCommandFunc(View, RoundSummaryContext);
            // The wait on ReadyToShowRewards is set up before ShowAsync is called, so an event
            // raised by the view's show sequence is not missed. The wait also observes
            // CancellationToken.
            var waitReadyToShowRewardsEventTask = TaskUtils.FromEventSafe(
                action => creatureRoundRewardsView.ReadyToShowRewards += action,
                action => creatureRoundRewardsView.ReadyToShowRewards -= action, CancellationToken);

            var showStateTask = creatureRoundRewardsView.ShowAsync();

            // Combines the ready-event wait, the rendering of the rewards into
            // RewardsListPlaceholder, and the already started show task. OnEnteringAsync awaits
            // the returned task before exiting.
            return new Flow(CancellationToken, "ShowRoundRewardsFlow")
                  .WithTask(() => waitReadyToShowRewardsEventTask)
                  .WithTask(() => showRewardsCommand.ExecuteAsync(
                       creatureRoundRewardsView.RewardsListPlaceholder,
                       _parameters.CreatureRoundRewards,
                       FramePulse,
                       RoundSummaryShowRewardsCommandConfig.Default,
                       CancellationToken))
                  .WithTask(() => showStateTask)
                  .Run();
        }

        /// <summary>
        /// CreatureRoundRewards is the list displayed, while the rewards to dispatch are passed to
        /// the base parameters.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyCollection<RewardModel> CreatureRoundRewards;

            public Parameters(IReadOnlyCollection<RewardModel> creatureRoundRewards, IReadOnlyCollection<RewardModel> rewardsToDispatch) : base(rewardsToDispatch)
            {
                this.CreatureRoundRewards = creatureRoundRewards;
            }
        }
    }
}
