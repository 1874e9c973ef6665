/*
 * Tries to resolve an icon path from a reward type and an item id.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.FeaturedSystem
{
	public interface IItemComponentIconResolver
	{
		bool TryResolve(RewardType rewardType, string itemId, out string path);
	}
}
