/*
 * Resolves paths for optional bundles, the board view, badge, config and sounds; the celebration
 * popup path depends on the bingo line count and on whether the winner is the current player.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.YouCanWin.Common;

internal interface IYouCanWinPathResolver
{
    IReadOnlyCollection<string> GetOptionalBundleIds();
    string ResolveYouCanWinViewPath();
    string ResolveBadgePath();
    string ResolveConfigPath();
    string ResolveCelebrationPopupPath(int bingoLines, bool isCurrentPlayer);
    string[] ResolveSoundsPaths();
}
