/*
 * Builds the grid model a dynamic-pattern card uses for path finding, from the card's square
 * configuration and the round's map sizes. When the animation map is larger than the round map,
 * the round squares sit inside a border of extra cells: interior cells of the bottom row become
 * collected road, and the first row and side columns stay empty. Each cell collects its configured
 * squares plus generated Road and Spawn squares. Start, finish and collected cells are gathered
 * during the scan. The finished grid then goes to the injected movement-map builder, with
 * BlockRouteCondition deciding which moves are closed.
 */
using BB.Bingo.Common.PathFinders;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using System.Collections.Generic;
using System.Linq;

namespace BB.Bingo.RoomModules.DynamicPattern.Card.PathFinder
{
    internal class DynamicPatternMapModelFactory : IDynamicPatternMapModelFactory
    {
        /// <summary>
        /// Character in a blocker's WallsBinaryValue that marks the wall in that direction as
        /// closed.
        /// </summary>
        private const char BlockRouteValue = '1';

        private readonly IPathFinderMovementMapBuilder<DynamicPatternPathSquareModel> _leeAlgorithmMovementMapBuilder;

        public DynamicPatternMapModelFactory(IPathFinderMovementMapBuilder<DynamicPatternPathSquareModel> leeAlgorithmMovementMapBuilder)
        {
            _leeAlgorithmMovementMapBuilder = leeAlgorithmMovementMapBuilder;
        }

        public DynamicPatternMapModel Create(DynamicPatternCardConfigurationModel cardConfiguration, DynamicPatternRoundAssetConfigModel roundAssetConfig)
        {
            var movementMap = new DynamicPatternPathSquareModel[roundAssetConfig.animationMapDimension, roundAssetConfig.animationMapDimension];
            var roundStartSquares = new List<DynamicPatternPathSquareModel>();
            var roundFinishSquares = new List<DynamicPatternPathSquareModel>();
            var collectedSquaresList = new List<DynamicPatternPathSquareModel>();

            bool isMapExtended = roundAssetConfig.roundMapDimension != roundAssetConfig.animationMapDimension;

            // True only when no configured square has the Spawn type; in that case Spawn squares
            // are generated along the bottom row below.
            var hasSpawnSquare = cardConfiguration.Squares.All(x => x.Type != DynamicPatternSquareType.Spawn);

            for (var rowIndex = 0; rowIndex < roundAssetConfig.animationMapDimension; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex < roundAssetConfig.animationMapDimension; columnIndex++)
                {
                    var roundSquaresList = new List<DynamicPatternSquareModel>();

                    // Column-major flat index into the animation map; with dimension 7, row 2 and
                    // column 3 give 2 + 3 * 7 = 23.
                    var animationMapIndex = rowIndex + columnIndex * roundAssetConfig.animationMapDimension;

                    var squareExistsInRoundMap = TryGetRoundPositionByAnimationIndexes(roundAssetConfig, rowIndex, columnIndex, out var roundMapIndex);

                    if (squareExistsInRoundMap)
                    {
                        roundSquaresList.AddRange(cardConfiguration.Squares.Where(s => s.Index == roundMapIndex).Select(s => new DynamicPatternSquareModel(
                            animationMapIndex,
                            s.Type,
                            s.Walls)
                        ).ToList());
                    }

                    // Precedence groups the three range checks under the ||, so an unextended map
                    // gets Road on every cell. An extended map skips the first row and both side
                    // columns but keeps the bottom row.
                    if (!isMapExtended || columnIndex > 0
                        && columnIndex < roundAssetConfig.animationMapDimension - 1 && rowIndex > 0)
                    {
                        roundSquaresList.Add(new DynamicPatternSquareModel(animationMapIndex, DynamicPatternSquareType.Road));

                        if (hasSpawnSquare && rowIndex == roundAssetConfig.animationMapDimension - 1)
                        {
                            roundSquaresList.Add(new DynamicPatternSquareModel(animationMapIndex, DynamicPatternSquareType.Spawn));
                        }
                    }

                    movementMap[rowIndex, columnIndex] = new DynamicPatternPathSquareModel(
                        roundAssetConfig.animationMapDimension,
                        animationMapIndex,
                        roundMapIndex,
                        roundSquaresList)
                    {
                        Collected = roundSquaresList.Any(s => s.Type == DynamicPatternSquareType.Free ||
                                isMapExtended && rowIndex == roundAssetConfig.animationMapDimension - 1),
                    };

                    if (roundSquaresList.Any(x => x.Type == DynamicPatternSquareType.Start))
                    {
                        roundStartSquares.Add(movementMap[rowIndex, columnIndex]);
                    }

                    if (roundSquaresList.Any(x => x.Type == DynamicPatternSquareType.Finish))
                    {
                        roundFinishSquares.Add(movementMap[rowIndex, columnIndex]);
                    }

                    if (movementMap[rowIndex, columnIndex].Collected)
                    {
                        collectedSquaresList.Add(movementMap[rowIndex, columnIndex]);
                    }
                }
            }

            // The builder works on the grid filled above. It receives the diagonal setting and
            // BlockRouteCondition to decide which moves between cells are allowed.
            var movementMapOffsets = _leeAlgorithmMovementMapBuilder.BuildMovementMap(movementMap, cardConfiguration.DiagonalMovementEnabled, BlockRouteCondition);

            return new DynamicPatternMapModel(movementMap, movementMapOffsets,
                roundStartSquares, roundFinishSquares, collectedSquaresList, roundAssetConfig);
        }

        /// <summary>
        /// Maps animation-grid coordinates to a flat round-map index and reports whether the cell
        /// belongs to the round map; the index is -1 when it does not.
        /// </summary>
        private static bool TryGetRoundPositionByAnimationIndexes(DynamicPatternRoundAssetConfigModel roundAssetConfig, int rowId, int columnId, out int roundSquareIndex)
        {
            if (roundAssetConfig.animationMapDimension == roundAssetConfig.roundMapDimension)
            {
                roundSquareIndex = rowId + columnId * roundAssetConfig.roundMapDimension;
                return true;
            }

            roundSquareIndex = -1;

            // On an extended map only non-border cells can hold round squares. With animation 7,
            // round 5 and shift 1, cell (1,1) maps to 0 + 0 * 5 = 0.
            if (rowId > 0 && rowId < roundAssetConfig.animationMapDimension - 1 &&
                columnId > 0 && columnId < roundAssetConfig.animationMapDimension - 1)
            {
                var rowIdShift = rowId - roundAssetConfig.dimensionsShift;
                var columnIdShift = columnId - roundAssetConfig.dimensionsShift;

                roundSquareIndex = rowIdShift + columnIdShift * roundAssetConfig.roundMapDimension;

                return true;
            }

            return false;
        }

        private static bool BlockRouteCondition(DynamicPatternPathSquareModel square, RouteDirection routeType)
        {
            // Cells without a Road square are always blocked, including border cells of an
            // extended map whose square list is empty.
            if (square.Squares.All(x => x.Type != DynamicPatternSquareType.Road))
            {
                return true;
            }

            var blockingSquare = square.Squares.FirstOrDefault(x => x.Type == DynamicPatternSquareType.Blocker);

            // Uses the first Blocker square only; the route direction's integer value indexes a
            // character in its wall string.
            return blockingSquare != null && blockingSquare.WallsBinaryValue[(int)routeType] == BlockRouteValue;
        }
    }
}
