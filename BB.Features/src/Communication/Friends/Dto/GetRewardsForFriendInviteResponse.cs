/*
 * Rewards returned when collecting friend invite rewards. Enumerate substitutes an empty sequence
 * when rewards is null, so callers never get null from it.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;


namespace BB.Features.Communication.Friends.Dto
{
	public class GetRewardsForFriendInviteResponse: IDataEnumerator<RewardDto>
	{
		public RewardDto[] rewards;

		public IEnumerable<RewardDto> Enumerate()
		{
			return rewards ?? Enumerable.Empty<RewardDto>();
		}
	}
}
