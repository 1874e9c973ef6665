/*
 * Details of one card revealed from a bought pack: its rewards and skins, the sticker it gives
 * with new and joker flags, and the stage and pack state it changed.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class CardDataDto
	{
		public RewardDto[] processedRewards;
		public RewardDto[] rewardSkins;
		public int stickerId;
		public bool isNew;
		public bool isJoker;
		public UpdatedStageProgressDto updatedStageProgress;
		public PackDto updatedPackConfig;
		public PackProgressDto updatedPackProgress;
	}
}
