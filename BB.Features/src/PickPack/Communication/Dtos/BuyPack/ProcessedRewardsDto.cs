/*
 * A group of granted rewards with their skins and a feed post, also reused by stage rewards.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Feed.Dto;
using Newtonsoft.Json;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class ProcessedRewardsDto
	{
		public RewardDto[] processedRewards;
		public RewardDto[] rewardSkins;
		public BragInfoDto feedpost;
	}
}
