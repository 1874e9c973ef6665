
/*
 * Supplies asset paths for the complete-tier popup. The popup path is fixed; the narrative path is
 * built from city id and tier number. City 5, tier 2 gives
 * dynamic/bingo/city_5/puzzle/puzzle_narative_2.object.
 */
namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
	public class CompleteTierPopupPathResolver : ICompleteTierPopupPathResolver
	{
		public string ResolveCompletePopupPath()
		{
			return "dynamic/features/popups/complete_tier_popup/complete_tier_popup.object";
		}

		public string ResolvePuzzleNarrativePath(int cityId, int number)
		{
			return $"dynamic/bingo/city_{cityId}/puzzle/puzzle_narative_{number}.object";
		}
	}
}
