/*
 * Finds a modifier's asset paths for its idle, hide, fly, show and pick views, each returned as an
 * OperationResult string rather than through a try pattern.
 */
using Core;

namespace BB.Bingo.Room.Common.Mods.PathFinders
{
    public interface IModCellPathFinder
    {
        OperationResult<string> FindModIdlePath(BingoModifiers mod);
        OperationResult<string> FindModHideAnimPath(BingoModifiers mod);
        OperationResult<string> FindModFlyAnimPath(BingoModifiers mod);
        OperationResult<string> FindModShowAnimPath(BingoModifiers mod);
        OperationResult<string> FindModPickPath(BingoModifiers mod);
    }
}
