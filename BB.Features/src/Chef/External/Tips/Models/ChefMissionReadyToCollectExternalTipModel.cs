/*
 * Mission ready-to-collect tip model that adds only the total bingo count to the shared fields.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionReadyToCollectExternalTipModel : ChefExternalTipModel
	{
		public readonly int TotalBingoCount;

		public ChefMissionReadyToCollectExternalTipModel(int chefId, int showDurationMs, int tierId, int totalBingoCount)
			: base(chefId, showDurationMs, tierId)
		{
			TotalBingoCount = totalBingoCount;
		}
	}
}
