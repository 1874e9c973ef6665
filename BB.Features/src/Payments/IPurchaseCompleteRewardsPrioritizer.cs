/*
 * Returns the rewards of a completed purchase as a prioritized array.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Payments
{
	public interface IPurchaseCompleteRewardsPrioritizer
	{
		RewardModel[] GetPrioritizedRewards(RewardModel[] rewards);
	}
}
