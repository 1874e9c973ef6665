/*
 * Reward attached to a sent message: reward type, item id and amount.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Communication.Gifts.Dto
{
	public class Reward
	{
		public RewardType type;
		public int item;
		public int amount;
	}
}
