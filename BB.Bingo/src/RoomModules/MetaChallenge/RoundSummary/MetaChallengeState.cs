/*
 * Round summary state that plays the meta challenge reward animation. On entering, it runs the
 * base entry, gets the mod summary view for the MetaChallengeNormal modifier, puts that view in
 * its frame, and then runs a flow that shows the frame and the rewards. The rewards come from the
 * items and points in its parameters. Each path, whether cancelled or finished, ends in DoExit, so
 * the state never stays entered.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Core.Utils;

namespace BB.Bingo.RoomModules.MetaChallenge.RoundSummary
{
    internal class MetaChallengeState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly MetaChallengeStateParameters _parameters;
        private readonly IModsSummaryViewFactory _modsSummaryViewFactory;

        public MetaChallengeState(
            MetaChallengeStateParameters parameters,
            IUiFactory uiFactory,
            IModsSummaryViewFactory modsSummaryViewFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _modsSummaryViewFactory = modsSummaryViewFactory;
        }

        /// <summary>
        /// The fixed Order value this state reports to the round summary state machine.
        /// </summary>
        public override int Order => 33;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            // A cancellation during the base entry exits at once, before any view is requested.
            if (CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var summaryViewResult =
                await _modsSummaryViewFactory.GetSummaryViewAsync<IMetaChallengeSummaryAnimView>(
                    BingoModifiers.MetaChallengeNormal,
                    CancellationToken);

            // The view request can itself report a cancel, and the token is checked again as well,
            // because either can stop the state before the view is used.
            if (summaryViewResult.IsCancelled || CancellationToken.IsCancellationRequested)
            {
                DoExit();
                return;
            }

            var modView = summaryViewResult.Result;
            
            StateView.SetView(modView);
            // The flow gets the state's token and these two tasks in order, the frame show and
            // then the reward animation with the items, win points and total points.
            await new Flow(CancellationToken, "MetaChallengeFlow")
                .WithTask(() => StateView.ShowAsync())
                .WithTask(() => modView.ShowWinRewardsAsync(
                    _parameters.Items,
                    _parameters.WinPoints,
                    _parameters.TotalPoints))
                .Run();
            
            DoExit();
        }
    }
}
