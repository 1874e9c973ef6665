/*
 * Exposes four flow builders for room start, round completion, end round and after round. All four
 * share BingoRoomFlowContext, and each is typed by its own step priority enum.
 */
using BB.Flows;

namespace BB.Bingo.Room.Common.FlowBuilders
{
    public interface IBingoRoomFlowBuilder
    {
        IFlowBuilder<BingoRoomFlowContext, RoomShowFlowStepPriority> RoomStartFlowBuilder { get; }
        IFlowBuilder<BingoRoomFlowContext, RoundCompletionFlowStepPriority> RoundCompletionFlowBuilder { get; }

        IFlowBuilder<BingoRoomFlowContext, EndRoundFlowStepPriority> EndRoundFlowBuilder { get; }
        IFlowBuilder<BingoRoomFlowContext, AfterRoundFlowStepPriority> AfterRoundFlowBuilder { get; }
    }
}
