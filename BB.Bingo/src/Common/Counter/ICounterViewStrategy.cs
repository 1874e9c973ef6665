/*
 * Drives a counter's view: it sets text on a node found by id and switches between
 * CounterNodeState values.
 */
using System.Threading.Tasks;
using Monosyne.Actions;

namespace BB.Bingo.Common.Counter
{
	public interface ICounterViewStrategy
	{
		void ChangeText(string text, string nodeId);

		Task ToStateAsync(CounterNodeState state);
		AbstractAction ToStateAction(CounterNodeState state);
	}
}
