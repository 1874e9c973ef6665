/*
 * Pairs each achievement-type reward from the achievement event with the reward right after it,
 * but only when that next reward also comes from the achievement event and is of another type.
 * Both rewards then get the achievement reward's Id as GroupId.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;

namespace BB.Features.Rewards.Grouping
{
	public static class AchievementRewardsGrouper
	{
		public static void Group(IList<BB.Features.Communication.Rewards.Dto.RewardDto> rewards)
		{
			// The bound stops one short of the end so that rewards[i + 1] is always valid, and an
			// empty or single-item list runs no iterations.
			for (int i = 0; i < rewards.Count - 1; i++)
			{
				BB.Features.Communication.Rewards.Dto.RewardDto current = rewards[i];
				if (current.event_id == RewardEvent.Achievement && current.type_id == RewardType.Achievement)
				{
					BB.Features.Communication.Rewards.Dto.RewardDto nextReward = rewards[i + 1];
					if (nextReward.event_id == RewardEvent.Achievement && nextReward.type_id != RewardType.Achievement)
					{
						long groupId = current.Id;
						current.GroupId = groupId;
						nextReward.GroupId = groupId;
					}
				}
			}
		}
	}
}
