/*
 * Declares string path lookups for chest icons and chest power-up icons by level, and for BFF,
 * summary and in-round decorations by resource name, with the in-round lookup also keyed by level.
 */
namespace BB.Bingo.RoomModules.TreasureChests.Common
{
    public interface ITreasureChestsPathResolver
    {
        string ResolveChestIconPath(int level);

        string ResolveChestPowerUpIconPath(int level);

        string ResolveBffChestDecorationPath(string resourceName);

        string ResolveSummaryChestDecorationPath(string resourceName);

        string ResolveInRoundChestDecorationPath(string resourceName, int level);
    }
}
