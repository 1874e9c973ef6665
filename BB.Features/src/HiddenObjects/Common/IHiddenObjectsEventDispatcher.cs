/*
 * Dispatches symbol and hint rewards, each given as a RewardModel.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.HiddenObjects.Common
{
	public interface IHiddenObjectsEventDispatcher
	{
		void GiveSymbols(RewardModel reward);

		void GiveHints(RewardModel reward);
	}
}
