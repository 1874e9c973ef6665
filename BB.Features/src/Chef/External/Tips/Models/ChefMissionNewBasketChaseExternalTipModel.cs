/*
 * Tip model for a new basket chase mission, holding the mission number plus total and current
 * bingo counts. All of these are set once in the constructor, after the shared chef, duration and
 * tier arguments.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionNewBasketChaseExternalTipModel : ChefExternalTipModel
	{
		public readonly int MissionNumber;
		public readonly int TotalBingoCount;
		public readonly int CurrentBingoCount;
		
		public ChefMissionNewBasketChaseExternalTipModel(int chefId, int showDurationMs, int tierId, int missionNumber, int totalBingoCount, int currentBingoCount) : base(chefId, showDurationMs, tierId)
		{
			MissionNumber = missionNumber;
			TotalBingoCount = totalBingoCount;
			CurrentBingoCount = currentBingoCount;
		}
	}
}
