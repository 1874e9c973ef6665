using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.PathFinders;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder
{
    /// <summary>
    /// Finds the character's routes over the card map with the shortest-path algorithm: a round
    /// route runs over any road square to the nearest finish (the character walks it as far as the
    /// squares are collected); a bingo route runs over collected squares only, from finish to
    /// finish until the required number of finish squares is covered.
    /// </summary>
    internal class DynamicPatternPathFinder : IDynamicPatternPathFinder
    {
        private readonly IPathFinderAlgorithm<DynamicPatternPathSquareModel> _algorithm;

        public DynamicPatternPathFinder(IPathFinderAlgorithm<DynamicPatternPathSquareModel> algorithm)
        {
            _algorithm = algorithm;
        }

        public DynamicPatternPathModel FindPath(DynamicPatternMapModel map, int currentPosition)
        {
            var start = map.GetAnimationPathSquare(currentPosition);
            // A square with no road on it cannot be stepped on.
            var restriction = new PathFinderRestriction<DynamicPatternPathSquareModel>((from, to) => to.Squares.Count == 0);

            return _algorithm.TryFindShortestPath(start, map.FinishSquares.ToArray(), map.MovementMap, restriction, out var path)
                ? new DynamicPatternPathModel(path)
                : new DynamicPatternPathModel(new DynamicPatternPathSquareModel[0]);
        }

        public bool TryFindBingoPaths(DynamicPatternMapModel map, int currentPosition, int requiredSquaresCount,
            out DynamicPatternPathModel[] foundPaths)
        {
            var restriction = new PathFinderRestriction<DynamicPatternPathSquareModel>((from, to) => !to.Collected);
            var paths = new List<DynamicPatternPathModel>();
            var reachedFinishes = new List<DynamicPatternPathSquareModel>();
            var start = map.GetAnimationPathSquare(currentPosition);

            // Each route ends on a finish square, which is taken out of the search so the next
            // route from there looks for another one; the map's finish squares are restored after.
            while (paths.Count < requiredSquaresCount
                   && map.FinishSquares.Count > 0
                   && _algorithm.TryFindShortestPath(start, map.FinishSquares.ToArray(), map.MovementMap, restriction, out var path)
                   && path.Length > 0)
            {
                paths.Add(new DynamicPatternPathModel(path));
                start = path[path.Length - 1];
                if (!map.TryRemoveFinishSquare(start))
                {
                    break;
                }

                reachedFinishes.Add(start);
            }

            reachedFinishes.ForEach(map.AddFinishSquare);
            foundPaths = paths.ToArray();
            return paths.Count >= requiredSquaresCount;
        }
    }
}
