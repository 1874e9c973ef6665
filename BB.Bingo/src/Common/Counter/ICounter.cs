/*
 * Counter that is activated with a rewards count and then decreased, either as a task or as a
 * Monosyne action.
 */
using System.Threading.Tasks;
using Monosyne.Actions;

namespace BB.Bingo.Common.Counter
{
	public interface ICounter
	{
		bool IsActivated { get; }

		Task ActivateAsync(int rewardsCount);
		Task DecreaseAsync();

		AbstractAction ActivateAction(int rewardsCount);
		AbstractAction DecreaseAction();
	}
}
