/*
 * Processed rewards tagged with the id of the stage they belong to.
 */
namespace BB.Features.PickPack.Communication.Dtos.BuyPack
{
	internal class StageRewardsDto : ProcessedRewardsDto
	{
		public int stageId;
	}
}
