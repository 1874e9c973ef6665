/*
 * Creates the Bingo 90 round-freeze flow builder once, at construction. It is keyed by the Bingo
 * 90 flow context and the round-freeze step priority, and it receives the lifecycle unit invoke
 * command.
 */
using BB.Flows;
using BB.Flows.Units;

namespace BB.Bingo.RoomBasis.Bingo90.Common.FlowBuilder
{
    internal class Bingo90FlowBuilder : IBingo90FlowBuilder
    {
        public Bingo90FlowBuilder(ILifecycleUnitInvokeCommand lifecycleUnitInvokeCommand)
        {
            BingoRoundFreezeFlowBuilder = new FlowBuilder<Bingo90FlowContext, Bingo90RoundFreezeFlowStepPriority>(lifecycleUnitInvokeCommand);
        }

        public IFlowBuilder<Bingo90FlowContext, Bingo90RoundFreezeFlowStepPriority>
		BingoRoundFreezeFlowBuilder { get; }
    }
}
