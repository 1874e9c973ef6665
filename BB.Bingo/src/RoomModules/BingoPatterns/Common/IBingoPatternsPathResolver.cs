/*
 * Gives optional bundle ids plus paths for the pattern view, the patterns popup and the config.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
    interface IBingoPatternsPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();
        string ResolvePatternViewPath();
        string ResolvePatternsPopupPath();
        string ResolveConfigPath();
    }
}
