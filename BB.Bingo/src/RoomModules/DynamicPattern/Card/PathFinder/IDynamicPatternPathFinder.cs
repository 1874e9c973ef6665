/*
 * Finds paths over the map from a position: one path directly, or bingo paths of a required square
 * count through a Try call that returns a flag and an out array.
 */
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder
{
    internal interface IDynamicPatternPathFinder
    {
        DynamicPatternPathModel FindPath(DynamicPatternMapModel map, int currentPosition);

        bool TryFindBingoPaths(DynamicPatternMapModel map, int currentPosition, int requiredSquaresCount,
            out DynamicPatternPathModel[] foundPaths);
    }
}
