/*
 * Processed rewards tagged with their stage id; rewards, skins and feed post pass straight to the
 * base.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.PickPack.Communication.Models
{
	internal class StageRewardsModel : ProcessedRewardsModel
	{
		public readonly int StageId;
		
		public StageRewardsModel(int stageId, RewardModel[] rewards, RewardModel[] skins, FeedpostModel feedpost) : base(rewards, skins, feedpost)
		{
			StageId = stageId;
		}
	}
}
