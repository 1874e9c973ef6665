/*
 * Returns the complete popup path and a narrative path per city and number.
 */
namespace BB.Features.Inventory.Popups.Tiers.Puzzles.Common
{
    public interface ICompleteTierPopupPathResolver
    {
        string ResolveCompletePopupPath();
        string ResolvePuzzleNarrativePath(int cityId, int number);
    }
}
