/*
 * Resolves the asset path for each daub-by-color view kind, along with the optional bundle ids and
 * the config path.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Common.Mods;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal interface IDaubByColorPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        string ResolveRoundSideBarViewPath();
        string ResolveDaubAnimViewPath();
        /// <summary>
        /// Only the fly-daub and fly-effect paths vary with an argument, an item id or a
        /// BingoModifiers value; every other path takes none.
        /// </summary>
        string ResolveFlyDaubViewPath(int itemId);
        string ResolveFlyEffectViewPath(BingoModifiers modifier);
        string ResolveEffectAnimViewPath();
        string ResolveAffectedDaubAnimViewPath();
        string ResolveConfigPath();
        string ResolveFlyEffectTreasureViewPath();
        string ResolveTileEffectAnimViewPath();
        string ResolveCrazyEffectPartViewPath();
    }
}
