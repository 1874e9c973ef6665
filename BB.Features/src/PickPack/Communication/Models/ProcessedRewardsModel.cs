/*
 * Converted processed-rewards payload: granted rewards, their skins and a feed post, fixed at
 * construction. StageRewardsModel extends it. The constructor takes rewards before skins, the
 * reverse of the field order.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Models.Pack;

namespace BB.Features.PickPack.Communication.Models
{
	public class ProcessedRewardsModel
	{
		public readonly RewardModel[] Skins;
		public readonly RewardModel[] Rewards;
		public readonly FeedpostModel Feedpost;

		public ProcessedRewardsModel(RewardModel[] rewards,
									 RewardModel[] skins,
									 FeedpostModel feedpost)
		{
			Rewards = rewards;
			Skins = skins;
			Feedpost = feedpost;
		}
	}
}
