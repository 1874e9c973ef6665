/*
 * Adapts a ControlNode to the counter view interface. Counter states are mapped to the node's
 * state labels "show", "change" and "hide", and text changes are passed on by node id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.MonosyneExt.Utils;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Counter
{
    public class NodeCounterViewStrategy : ICounterViewStrategy
    {
        private readonly ControlNode _node;

        /// <summary>
        /// Any CounterNodeState without an entry here throws KeyNotFoundException in both state
        /// methods.
        /// </summary>
        private readonly Dictionary<CounterNodeState, string> _statesLabels = new Dictionary<CounterNodeState, string>
        {
            {CounterNodeState.Change, "change"},
            {CounterNodeState.Hide, "hide"},
            {CounterNodeState.Show, "show"}
        };

        public NodeCounterViewStrategy(ControlNode node)
        {
            _node = node;
        }

        public void ChangeText(string text, string nodeId)
        {
            _node.ChangeText(text, nodeId);
        }

        public Task ToStateAsync(CounterNodeState state)
        {
            return _node.ToStateAsync(_statesLabels[state]);
        }

        public AbstractAction ToStateAction(CounterNodeState state)
        {
            // Returns an action that changes the node's state and waits, so it can be placed
            // inside a Sequence.
            return _node.ChangeStateAndWait(_statesLabels[state]);
        }
    }
}
