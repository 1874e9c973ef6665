/*
 * Handles a single reward with three independent checks. It updates the featured dock badge for
 * the reward's chef when a top item is present, and it dispatches chef events for a ready pantry
 * pass benefit or a garden watering multiplier. One reward can trigger all three.
 */
using BB.Features.FeaturedDocks;
using BB.Features.FeaturedDocks.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;

namespace BB.Features.Chef.External
{
	public class ChefRewardProcessor : IRewardProcessor
	{
		private readonly IFeaturedDocksBadgeDataRepository _featuredDocksBadgeDataRepository;
		private readonly IChefEventDispatcher              _chefEventDispatcher;

		public ChefRewardProcessor(IFeaturedDocksBadgeDataRepository featuredDocksBadgeDataRepository, IChefEventDispatcher chefEventDispatcher)
		{
			_featuredDocksBadgeDataRepository = featuredDocksBadgeDataRepository;
			_chefEventDispatcher = chefEventDispatcher;
		}
		public void Process(RewardModel reward)
		{
			// Null Options skips the badge update without throwing.
			if (reward.Options?.FeaturedDockTopItem != null)
			{
				_featuredDocksBadgeDataRepository.UpdateBadgeType(ItemType.Chef, reward.Options.ChefId, reward.Options.FeaturedDockTopItem.Type);
			}
			if (reward.IsPantryPassBenefitReady())
			{
				_chefEventDispatcher.DispatchPantryPassBenefitReady();	
			}

			if (reward.IsChefGardenWateringMultiplier())
			{
				_chefEventDispatcher.DispatchWateringMultiplierReceived();
			}
		}
	}
}
