/*
 * Exposes a flow builder over Bingo90FlowContext whose steps are keyed by round freeze step
 * priority.
 */
using BB.Flows;

namespace BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder
{
    internal interface IBingo90FlowBuilder
    {
        IFlowBuilder<Bingo90FlowContext, Bingo90RoundFreezeFlowStepPriority> BingoRoundFreezeFlowBuilder {get; }
    }
}
