/*
 * A round summary state with Order 65, the highest of the obstacle trail states here, that shows
 * no view of its own. On entry it runs the base entry logic and then exits at once.
 */
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary
{
    using System.Threading.Tasks;
    using Monosyne.Utils.System.Extensions;
    using BB.Assets;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
    using Views;
    using JetBrains.Annotations;

    [UsedImplicitly]
    internal class ObstacleTrailRewardsDispatcherState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        public ObstacleTrailRewardsDispatcherState(RoundSummaryStateParameters parameters,
                                                   IUiFactory uiFactory,
                                                   IRoundSummaryCollectItemsHandler[] itemsHandlers)
            : base(parameters, uiFactory, itemsHandlers)
        {
        }

        public override int Order => 65;

        protected override async Task OnEnteringAsync()
        {
            await base.OnEnteringAsync();
            // It exits right after base entry, with no IsStateDead check and no view, so this
            // state adds no screen time of its own.
            DoExit();
        }
    }
}
