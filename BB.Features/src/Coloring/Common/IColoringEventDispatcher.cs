/*
 * Dispatches a single reward model as a grant of coloring items.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common;

public interface IColoringEventDispatcher
{
	void GiveColoringItems(RewardModel reward);
}
