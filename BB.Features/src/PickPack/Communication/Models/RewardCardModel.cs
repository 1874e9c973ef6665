/*
 * Revealed card that grants rewards; its type is always Rewards and its Rewards field stays
 * writable.
 */
using BB.Features.PickPack.Communication.Dtos.BuyPack;

namespace BB.Features.PickPack.Communication.Models
{
	internal class RewardCardModel : CardModelBase
	{
		public ProcessedRewardsModel Rewards;

		public RewardCardModel(ProcessedRewardsModel rewards) : base(CardType.Rewards)
		{
			Rewards = rewards;
		}
	}
}
