/*
 * Usage limit for a reward type: the limit, the consumed amount and the expiration time.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class LimitationDto
	{
		public int limit;
		public int consumed;
		public long expiration;
		public RewardType reward_type_id;
	}
}
