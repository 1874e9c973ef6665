/*
 * Declares merge asset path lookups. These cover optional bundle ids, one path per view, a config
 * path, a fly item path chosen by cell count and an array of sound paths.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergePathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        
        string ResolveCardViewPath();

        string ResolveItemViewPath();
        
        string ResolvePreviewCardViewPath();

        string ResolveConfigPath();
        
        string ResolveStatsViewPath();
        
        string ResolveFlyItemViewPath(int cellCount);

        string[] ResolveSoundsPaths();
    }
}
