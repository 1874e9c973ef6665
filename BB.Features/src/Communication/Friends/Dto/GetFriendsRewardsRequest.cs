/*
 * Reward collection request; FriendsApi fills milestoneIds from its rewardPackIds argument.
 */
using BB.Features.Communication.Common.Model;


namespace BB.Features.Communication.Friends.Dto
{
	public class GetFriendsRewardsRequest : AuthenticatedRequestBase
	{
		public int[] milestoneIds;
	}
}
