/*
 * One contest milestone: its id, its goal progress and its attached reward.
 */
using BB.Features.Communication.Rewards.Dto;

namespace BB.Features.Communication.Friends.Dto
{
	public class MilestonesDto
	{
		public int id;
		public GoalDto goal;
		public RewardDto reward;
	}
}
