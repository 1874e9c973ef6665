/*
 * Builds the summary counter from the "counter_states" node of a summary view, and returns an
 * empty result when the view is null or has no such node.
 */
using BB.Bingo.Common.Counter;
using BB.Bingo.RoomModules.SecretKey.RoundSummary.Views;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary
{
    class SecretKeySummaryCounterFactory : ISecretKeySummaryCounterFactory
    {
        public OperationResult<ICounter> Create(ISecretKeySummaryView baseView)
        {
            var counterNode = baseView?.Content.FindById<ControlNode>("counter_states");
            if (counterNode == null) return new OperationResult<ICounter>();

            return new OperationResult<ICounter>(new Counter(new NodeCounterViewStrategy(counterNode)));
        }
    }
}
