/*
 * Finds a modifier's round summary view path as an OperationResult.
 */
using Core;

namespace BB.Bingo.Room.Common.Mods.PathFinders
{
    public interface IModSummaryPathFinder
    {
        OperationResult<string> FindModSummaryPath(BingoModifiers mod);
    }
}
