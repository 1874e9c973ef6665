/*
 * Holds four flow builders, one each for room start, round completion, end of round and after
 * round, each ordered by its own step-priority enum and all working on a BingoRoomFlowContext.
 * They are created once and exposed through get-only properties, so code that adds steps and code
 * that runs a flow reach the same builder.
 */
using BB.Controllers;
using BB.Flows;
using BB.Flows.Units;

namespace BB.Bingo.Room.Common.FlowBuilders
{
    public class BingoRoomFlowBuilder : IBingoRoomFlowBuilder
    {
        /// <summary>
        /// All four builders get the same lifecycleUnitInvokeCommand and differ only in the
        /// priority type that orders their steps.
        /// </summary>
        public BingoRoomFlowBuilder(ILifecycleUnitInvokeCommand lifecycleUnitInvokeCommand)
        {
            RoomStartFlowBuilder = new FlowBuilder<BingoRoomFlowContext, RoomShowFlowStepPriority>(lifecycleUnitInvokeCommand);
            RoundCompletionFlowBuilder = new FlowBuilder<BingoRoomFlowContext, RoundCompletionFlowStepPriority>(lifecycleUnitInvokeCommand);
            EndRoundFlowBuilder = new FlowBuilder<BingoRoomFlowContext, EndRoundFlowStepPriority>(lifecycleUnitInvokeCommand);
            AfterRoundFlowBuilder = new FlowBuilder<BingoRoomFlowContext, AfterRoundFlowStepPriority>(lifecycleUnitInvokeCommand);
        }

        public IFlowBuilder<BingoRoomFlowContext, RoomShowFlowStepPriority> RoomStartFlowBuilder { get; }
        public IFlowBuilder<BingoRoomFlowContext, RoundCompletionFlowStepPriority> RoundCompletionFlowBuilder { get; }
        public IFlowBuilder<BingoRoomFlowContext, EndRoundFlowStepPriority> EndRoundFlowBuilder { get; }
        public IFlowBuilder<BingoRoomFlowContext, AfterRoundFlowStepPriority> AfterRoundFlowBuilder { get; }
    }

    /// <summary>
    /// Context passed through the flows, carrying the controller responsible for them, fixed at
    /// construction.
    /// </summary>
    public class BingoRoomFlowContext
    {
        public readonly ControllerBase ResponsibleController;

        public BingoRoomFlowContext(ControllerBase responsibleController)
        {
            ResponsibleController = responsibleController;
        }
    }
}
