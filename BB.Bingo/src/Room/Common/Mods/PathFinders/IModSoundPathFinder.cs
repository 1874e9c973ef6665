/*
 * Finds a modifier's sound scene paths as an array inside an OperationResult.
 */
using Core;

namespace BB.Bingo.Room.Common.Mods.PathFinders
{
    public interface IModSoundPathFinder
    {
        OperationResult<string[]> FindSoundsScenesPaths(BingoModifiers mod);
    }
}
