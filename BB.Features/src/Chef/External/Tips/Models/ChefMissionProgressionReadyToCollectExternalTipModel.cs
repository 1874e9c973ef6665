/*
 * Ready-to-collect variant of the progression tip model. It has the same type, total and previous
 * bingo counts but no current count. The shared fields come first in the constructor.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionProgressionReadyToCollectExternalTipModel : ChefExternalTipModel
	{
		public readonly ChefTipMissionProgressionType Type;
		public readonly int TotalBingoCount;
		public readonly int PreviousBingoCount;
		
		public ChefMissionProgressionReadyToCollectExternalTipModel(int chefId, int showDurationMs, int tierId, ChefTipMissionProgressionType type, int totalBingoCount, int previousBingoCount) 
			: base(chefId, showDurationMs, tierId)
		{
			Type = type;
			TotalBingoCount = totalBingoCount;
			PreviousBingoCount = previousBingoCount;
		}
	}
}
