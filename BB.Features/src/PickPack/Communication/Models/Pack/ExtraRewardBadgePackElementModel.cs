/*
 * Pack promo element that grants extra rewards until an expiration time. The type is fixed to
 * ExtraReward, and the reward list reference is stored as passed.
 */
using System;
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class ExtraRewardBadgePackElementModel : PackElementModel
	{
		public readonly DateTime Expiration;
		public readonly IReadOnlyList<RewardModel> Rewards;
 
		public ExtraRewardBadgePackElementModel(DateTime expiration, IReadOnlyList<RewardModel> rewards) : base(PackPromoType.ExtraReward)
		{
			Expiration = expiration;
			Rewards = rewards;
		}
	}
}
