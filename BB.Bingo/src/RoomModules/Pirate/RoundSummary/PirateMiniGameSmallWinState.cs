/*
 * A round-summary step that loads the mini-game small-win view, puts it in the frame and plays it
 * in sequence: the frame and the view appear together, the map shows, the won items fly in, then
 * the view hides. The items and config come from the Parameters the state is built with. The frame
 * itself is hidden only on exit, after the flow's own hide step.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
using BB.Bingo.RoomModules.Pirate.Common;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using BB.Features.Models.Rewards;
using Core.Utils;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary
{
    /// <summary>
    /// Round-summary step of the mini-game's small wins: shows the map's progress, then flies the
    /// items the mini-game won into the summary, before the tier completion step.
    /// </summary>
    internal class PirateMiniGameSmallWinState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        /// <summary>
        /// Carries the base summary rewards plus what the flight needs: ItemsWon is the list of
        /// items to fly, and Config is handed to the animator along with them.
        /// </summary>
        public class Parameters : RoundSummaryStateParameters
        {
            public readonly IReadOnlyList<RewardModel> ItemsWon;
            public readonly PirateMiniGameConfigModel Config;

            public Parameters(IReadOnlyCollection<RewardModel> rewards, IReadOnlyList<RewardModel> itemsWon,
                PirateMiniGameConfigModel config) : base(rewards)
            {
                ItemsWon = itemsWon;
                Config = config;
            }
        }

        private readonly Parameters _parameters;
        private readonly IPirateViewsFactory _pirateViewsFactory;
        private readonly IPirateAnimator _pirateAnimator;

        public PirateMiniGameSmallWinState(Parameters parameters, IUiFactory uiFactory,
            IRoundSummaryCollectItemsHandler[] itemsHandlers, IPirateViewsFactory pirateViewsFactory,
            IPirateAnimator pirateAnimator)
            : base(parameters, uiFactory, itemsHandlers)
        {
            _parameters = parameters;
            _pirateViewsFactory = pirateViewsFactory;
            _pirateAnimator = pirateAnimator;
        }

        /// <summary>
        /// After the bar's fill (22) and before the tier completion (24).
        /// </summary>
        public override int Order => 23;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();

            var creatingResult = await _pirateViewsFactory.CreateSummaryMiniGameSmallWinViewAsync(CancellationToken);
            // A cancelled view load finishes the state at once through DoFinish rather than
            // DoExit, and nothing is shown.
            if (creatingResult.IsCancelled)
            {
                DoFinish();
                return;
            }

            var modView = creatingResult.Result;
            StateView.SetView(modView);

            // The flow runs its tasks in order under the state's token. The first task waits for
            // both the frame and the view to show before the map starts.
            await new Flow(CancellationToken, nameof(PirateMiniGameSmallWinState))
                .WithTask(() => Task.WhenAll(StateView.ShowAsync(), modView.ShowAsync()))
                .WithTask(modView.ShowMapAsync)
                .WithTask(() => _pirateAnimator.FlySummarySmallWinRewardsAsync(_parameters.ItemsWon, _parameters.Config,
                    modView.FlyRewardsComponent, View, RoundSummaryContext, FramePulse, CancellationToken))
                .WithTask(modView.HideAsync)
                .Run();

            DoExit();
        }

        /// <summary>
        /// Hides the frame before the base exit runs, so the frame leaves after the view has
        /// already hidden in the flow.
        /// </summary>
        protected override async Task OnExitingAsync()
        {
            await StateView.HideAsync();
            await base.OnExitingAsync();
        }
    }
}
