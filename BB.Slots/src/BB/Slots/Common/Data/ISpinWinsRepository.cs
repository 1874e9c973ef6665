/*
 * Store of win-indicator data keyed by reward event, with add, lookup, membership test and
 * removal.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Flow.Modules.Common.Data;

namespace BB.Slots.Common.Data
{
	public interface ISpinWinsRepository
	{
		void Add(RewardEvent rewardEvent, WinIndicatorData data);
		bool Contains(RewardEvent rewardEvent);
		WinIndicatorData GetWinIndicatorData(RewardEvent rewardEvent);
		void Remove(RewardEvent rewardEvent);
	}
}
