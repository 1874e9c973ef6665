/*
 * Mission progression tip model holding a progression type and total, current and previous bingo
 * counts, so the tip has both ends of a change. The constructor takes the shared chef, duration
 * and tier arguments first.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionProgressionExternalTipModel : ChefExternalTipModel
	{
		public readonly ChefTipMissionProgressionType Type;
		public readonly int TotalBingoCount;
		public readonly int CurrentBingoCount;
		public readonly int PreviousBingoCount;
		
		public ChefMissionProgressionExternalTipModel(int chefId, int showDurationMs, int tierId, ChefTipMissionProgressionType type, int totalBingoCount, int currentBingoCount, int previousBingoCount) 
			: base(chefId, showDurationMs, tierId)
		{
			Type = type;
			TotalBingoCount = totalBingoCount;
			CurrentBingoCount = currentBingoCount;
			PreviousBingoCount = previousBingoCount;
		}
	}
}
