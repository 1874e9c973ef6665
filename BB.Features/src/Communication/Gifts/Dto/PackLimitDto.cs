/*
 * Pack limit for one reward type, with its amount per gift, limit and name.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class PackLimitDto
	{
		public int amountPerGift;
		public int limit;
		public string name;
		public RewardType rewardTypeId;
	}
}
