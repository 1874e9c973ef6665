/*
 * Hooks round mini-games into the end-of-round flow. Start subscribes to the room's
 * user-round-starting event and Stop unsubscribes. On each such event, the handler adds an overlap
 * unit to the end-round flow builder at the ShowMinigames priority. The flow later calls the
 * factory delegate to build a sequence unit bound to this controller and its view context.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.FlowBuilders;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.RoundMiniGames.Common;
using BB.Controllers;
using BB.Flows.Units;

namespace BB.Bingo.RoomBasis.RoundMiniGames
{
    internal class RoundMiniGamesModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly IBingoRoomFlowBuilder _bingoRoomFlowBuilder;
        private readonly System.Func<ControllerBase, IViewContext, IRoundMiniGamesSequenceLifecycleUnit>
            _roundMiniGamesUnitFactory;

        public RoundMiniGamesModuleController(
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomFlowBuilder bingoRoomFlowBuilder,
            System.Func<ControllerBase, IViewContext, IRoundMiniGamesSequenceLifecycleUnit> roundMiniGamesUnitFactory)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _bingoRoomFlowBuilder = bingoRoomFlowBuilder;
            _roundMiniGamesUnitFactory = roundMiniGamesUnitFactory;
        }

        /// <summary>
        /// Reports fast initialization; OnInitialize has no work to do.
        /// </summary>
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
        }

        protected override void OnStop()
        {
            // Unsubscribes the same method group that OnStart subscribed, so rounds that start
            // after Stop no longer add mini-game units.
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The lambda ignores both of its arguments. Because ViewContext is read inside the lambda,
        /// its value is taken when the flow invokes the factory, not when the unit is registered.
        /// </summary>
        private void OnUserRoundStarting()
        {
            _bingoRoomFlowBuilder.EndRoundFlowBuilder.WithOverlapUnit(
                (c, t) => _roundMiniGamesUnitFactory.Invoke(this, ViewContext),
                EndRoundFlowStepPriority.ShowMinigames);
        }
    }
}
