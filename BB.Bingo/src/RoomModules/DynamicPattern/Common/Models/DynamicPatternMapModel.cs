/*
 * Keeps the dynamic-pattern board as a square grid of path squares, with separate lists of start,
 * finish and collected squares that callers change through add, remove and collect calls. Two
 * index schemes address the same grid: animation indices cover the whole animation map, while
 * round indices cover the smaller round map and are offset by the configured shift into it. Both
 * lookups read the grid's first array index from index % dimension and the second from index /
 * dimension. The movement map, which lists each path square's neighbours, is stored as given and
 * never changed here.
 */
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
    internal class DynamicPatternMapModel
    {
        public readonly DynamicPatternPathSquareModel[,] AnimationMapArray;
        public readonly IReadOnlyDictionary<DynamicPatternPathSquareModel, IReadOnlyList<DynamicPatternPathSquareModel>> MovementMap;
        public readonly bool IsMapExtended;

        private readonly DynamicPatternRoundAssetConfigModel _roundAssetConfig;
        private readonly List<DynamicPatternPathSquareModel> _startSquares = new List<DynamicPatternPathSquareModel>();
        private readonly List<DynamicPatternPathSquareModel> _finishSquares = new List<DynamicPatternPathSquareModel>();
        private readonly List<DynamicPatternPathSquareModel> _collectedSquares = new List<DynamicPatternPathSquareModel>();

        public IReadOnlyList<DynamicPatternPathSquareModel> StartSquares => _startSquares;
        public IReadOnlyList<DynamicPatternPathSquareModel> FinishSquares => _finishSquares;
        public IReadOnlyList<DynamicPatternPathSquareModel> CollectedSquares => _collectedSquares;

        public DynamicPatternMapModel(DynamicPatternPathSquareModel[,] animationMapArray,
            IReadOnlyDictionary<DynamicPatternPathSquareModel, IReadOnlyList<DynamicPatternPathSquareModel>> movementMap,
            IReadOnlyList<DynamicPatternPathSquareModel> startSquares,
            IReadOnlyList<DynamicPatternPathSquareModel> finishSquares,
            IReadOnlyList<DynamicPatternPathSquareModel> collectedSquares,
            DynamicPatternRoundAssetConfigModel roundAssetConfig)
        {
            AnimationMapArray = animationMapArray;
            _roundAssetConfig = roundAssetConfig;
            MovementMap = movementMap;
            // The map counts as extended when the animation grid is wider than the round grid, for
            // example 7 against 5.
            IsMapExtended = roundAssetConfig.animationMapDimension > roundAssetConfig.roundMapDimension;

            // The incoming lists are copied into this model's own lists, so later adds and removes
            // do not change the caller's collections.
            _startSquares.AddRange(startSquares);
            _finishSquares.AddRange(finishSquares);
            _collectedSquares.AddRange(collectedSquares);
        }

        public void CollectSquare(int roundSquareIndex)
        {
            // Marks the square and records it; calling this twice for the same index adds it to
            // the collected list twice.
            var square = GetRoundPathSquare(roundSquareIndex);
            square.Collected = true;
            _collectedSquares.Add(square);
        }

        public void AddSquare(DynamicPatternSquareModel square)
        {
            var pathSquare = GetRoundPathSquare(square.Index);
            // Several square models can share one path square, so the square is appended to that
            // cell's list rather than replacing it.
            pathSquare.Squares.Add(square);

            if (square.Type == DynamicPatternSquareType.Start)
            {
                _startSquares.Add(pathSquare);
            }
            else if (square.Type == DynamicPatternSquareType.Finish)
            {
                _finishSquares.Add(pathSquare);
            }
        }

        public void RemoveSquare(DynamicPatternSquareModel square)
        {
            var pathSquare = GetRoundPathSquare(square.Index);
            // List.Remove drops only the first matching entry, so a path square added twice as a
            // start or finish stays listed once after one removal.
            pathSquare.Squares.Remove(square);

            if (square.Type == DynamicPatternSquareType.Start)
            {
                _startSquares.Remove(pathSquare);
            }
            else if (square.Type == DynamicPatternSquareType.Finish)
            {
                _finishSquares.Remove(pathSquare);
            }
        }

        /// <summary>
        /// Returns false when the path square is not in the finish list, leaving the list
        /// unchanged.
        /// </summary>
        public bool TryRemoveFinishSquare(DynamicPatternPathSquareModel pathSquare) => _finishSquares.Remove(pathSquare);
        public void AddFinishSquare(DynamicPatternPathSquareModel pathSquare) => _finishSquares.Add(pathSquare);

        public IReadOnlyList<DynamicPatternPathSquareModel> GetSquaresByType(DynamicPatternSquareType type) =>
            AnimationMapArray.Cast<DynamicPatternPathSquareModel>().Where(p =>p.Squares.Any(s => s.Type == type)).ToList();

        public DynamicPatternPathSquareModel GetAnimationPathSquare(int animationSquareIndex)
        {
            // With an animation dimension of 7, index 10 gives a quotient of 1 and a remainder of
            // 3, so it reads AnimationMapArray[3, 1]; an index beyond the grid throws
            // IndexOutOfRangeException.
            var mapColumnIndex = animationSquareIndex / _roundAssetConfig.animationMapDimension;
            var mapRowIndex = animationSquareIndex % _roundAssetConfig.animationMapDimension;
            return AnimationMapArray[mapRowIndex, mapColumnIndex];
        }

        private DynamicPatternPathSquareModel GetRoundPathSquare(int roundSquareIndex)
        {
            // The shift moves round coordinates into the larger animation grid: with round
            // dimension 5 and shift 1, round index 7 gives 7 % 5 + 1 = 3 and 7 / 5 + 1 = 2, so it
            // reads AnimationMapArray[3, 2].
            var mapColumnIndex = roundSquareIndex % _roundAssetConfig.roundMapDimension + _roundAssetConfig.dimensionsShift;
            var mapRowIndex = roundSquareIndex / _roundAssetConfig.roundMapDimension + _roundAssetConfig.dimensionsShift;
            return AnimationMapArray[mapColumnIndex, mapRowIndex];
        }
    }
}
