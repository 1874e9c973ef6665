/*
 * Turns a two-dimensional grid of nodes into an adjacency map for the path finder, listing for
 * each node the neighbours it may move to. A straight move to an edge-adjacent cell is allowed
 * unless the caller's block condition reports the current node's leaving side or the destination's
 * entering side as blocked. A diagonal move, when enabled, needs the diagonal cell to exist and at
 * least one open two-step route to it through an edge neighbour. The block condition is held in a
 * field during a build, so one builder cannot run overlapping builds.
 */
using System;
using System.Collections.Generic;
using BB.Bingo.Common.PathFinders.LeeAlgorithm;
using BB.Utils;

namespace BB.Bingo.Common.PathFinders {
    internal class PathFinderMovementMapBuilder<TNode> : IPathFinderMovementMapBuilder<TNode> where TNode : LeeAlgorithmNodeModelBase {
        /// <summary>
        /// Set by each BuildMovementMap call and read by IsMovementAvailable. It is null before the
        /// first build.
        /// </summary>
        private Func<TNode, RouteDirection, bool> _blockRouteCondition;

        public IReadOnlyDictionary<TNode, IReadOnlyList<TNode>> BuildMovementMap(TNode[,] nodesMap,
            bool isDiagonalMovementEnabled,
            Func<TNode, RouteDirection, bool> blockRouteCondition) {
            // Stored before the loop because every neighbour check below consults it.
            _blockRouteCondition = blockRouteCondition;
            var neighborNodesByNodeDictionary = new Dictionary<TNode, IReadOnlyList<TNode>>();

            // foreach over a rectangular array visits every cell row by row. Neighbours are found
            // from each node's own RowIndex and ColumnIndex, not from the loop position, so these
            // must match the node's cell. The same node in two cells makes Add throw.
            foreach (var node in nodesMap) {
                neighborNodesByNodeDictionary.Add(node, GetAvailableNeighborNodes(nodesMap, node, isDiagonalMovementEnabled));
            }

            return neighborNodesByNodeDictionary;
        }

        private IReadOnlyList<TNode> GetAvailableNeighborNodes(TNode[,] nodesMap, TNode currentNode, bool isDiagonalMovementEnabled) {
            // Capacity 4 fits the straight case. With diagonals a node can have up to eight
            // neighbours.
            var neighborNodes = new List<TNode>(4);

            //straight route
            if (TryGetSquare(nodesMap, currentNode, RouteDirection.Top, RouteDirection.Bottom, out var topNode)) {
                neighborNodes.Add(topNode);
            }

            // Each call passes the side leaving the current node and the opposite side through
            // which the neighbour is entered, here Right paired with Left.
            if (TryGetSquare(nodesMap, currentNode, RouteDirection.Right, RouteDirection.Left, out var rightNode)) {
                neighborNodes.Add(rightNode);
            }

            if (TryGetSquare(nodesMap, currentNode, RouteDirection.Bottom, RouteDirection.Top, out var bottomNode)) {
                neighborNodes.Add(bottomNode);
            }

            if (TryGetSquare(nodesMap, currentNode, RouteDirection.Left, RouteDirection.Right, out var leftNode)) {
                neighborNodes.Add(leftNode);
            }

            //diagonal route
            if (!isDiagonalMovementEnabled) {
                // With diagonals off, each node has at most four neighbours, in the order top,
                // right, bottom, left.
                return neighborNodes;
            }

            // Diagonals are appended after the straight neighbours, clockwise from top-right. The
            // second argument names the diagonal cell's opposite corner.
            if (TryGetSquare(nodesMap, currentNode, RouteDirection.TopRight, RouteDirection.BottomLeft, out var topRightNode)) {
                neighborNodes.Add(topRightNode);
            }

            if (TryGetSquare(nodesMap, currentNode, RouteDirection.RightBottom, RouteDirection.TopLeft, out var rightBottmNode)) {
                neighborNodes.Add(rightBottmNode);
            }

            if (TryGetSquare(nodesMap, currentNode, RouteDirection.BottomLeft, RouteDirection.TopRight, out var bottomLeftNode)) {
                neighborNodes.Add(bottomLeftNode);
            }

            if (TryGetSquare(nodesMap, currentNode, RouteDirection.TopLeft, RouteDirection.RightBottom, out var topLeftNode)) {
                neighborNodes.Add(topLeftNode);
            }

            return neighborNodes;
        }

        /// <summary>
        /// Returns false when the step would leave the grid, when the target cell holds null, or
        /// when the move is not available. destinationNode is still set when only the availability
        /// check fails.
        /// </summary>
        private bool TryGetSquare(TNode[,] nodesMap, TNode currentNode, RouteDirection fromDirection, RouteDirection destinationDirection, out TNode destinationNode) {
            if (!TryGetDestinationSquareByRoute(nodesMap, currentNode, fromDirection, out destinationNode)) {
                return false;
            }

            return IsMovementAvailable(nodesMap, currentNode, fromDirection, destinationNode, destinationDirection);
        }

        /// <summary>
        /// Row 0 is the top and column 0 the left. Dimension 0 counts rows and dimension 1 counts
        /// columns. On a 3x3 grid, from (0,2): Top and Right fail their guards, Bottom gives (1,2)
        /// and Left gives (0,1).
        /// </summary>
        private static bool TryGetDestinationSquareByRoute(TNode[,] nodesMap, TNode currentNode, RouteDirection fromDirection, out TNode destinationNode) {
            var currentRowIndex = currentNode.RowIndex;
            var currentColumnIndex = currentNode.ColumnIndex;
            // If no case guard matches, the value stays null, and that null is what reports
            // failure below.
            destinationNode = default;

            switch (fromDirection) {
                case RouteDirection.Top when currentRowIndex != 0:
                    destinationNode = nodesMap[currentRowIndex - 1, currentColumnIndex];
                    break;
                case RouteDirection.Right when currentColumnIndex < nodesMap.GetLength(1) - 1:
                    destinationNode = nodesMap[currentRowIndex, currentColumnIndex + 1];
                    break;
                case RouteDirection.Bottom when currentRowIndex < nodesMap.GetLength(0) - 1:
                    destinationNode = nodesMap[currentRowIndex + 1, currentColumnIndex];
                    break;
                case RouteDirection.Left when currentColumnIndex != 0:
                    destinationNode = nodesMap[currentRowIndex, currentColumnIndex - 1];
                    break;
                case RouteDirection.TopRight when currentColumnIndex < nodesMap.GetLength(1) - 1 && currentRowIndex != 0:
                    destinationNode = nodesMap[currentRowIndex - 1, currentColumnIndex + 1];
                    break;
                case RouteDirection.RightBottom when currentColumnIndex < nodesMap.GetLength(1) - 1 && currentRowIndex < nodesMap.GetLength(0) - 1:
                    destinationNode = nodesMap[currentRowIndex + 1, currentColumnIndex + 1];
                    break;
                case RouteDirection.BottomLeft when currentColumnIndex != 0 && currentRowIndex < nodesMap.GetLength(0) - 1:
                    destinationNode = nodesMap[currentRowIndex + 1, currentColumnIndex - 1];
                    break;
                case RouteDirection.TopLeft when currentColumnIndex != 0 && currentRowIndex != 0:
                    destinationNode = nodesMap[currentRowIndex - 1, currentColumnIndex - 1];
                    break;
            }

            return destinationNode != null;
        }

        /// <summary>
        /// For a straight move, both sides of the shared edge must be unblocked. For a diagonal
        /// move, the block condition is applied only through the two L-shaped routes below, each
        /// leg going through TryGetSquare.
        /// </summary>
        private bool IsMovementAvailable(TNode[,] nodesMap, TNode currentNode, RouteDirection fromDirection, TNode destinationNode, RouteDirection destinationDirection) {
            if (fromDirection.In(RouteDirection.Top, RouteDirection.Right, RouteDirection.Bottom, RouteDirection.Left)) {
                return !_blockRouteCondition.Invoke(currentNode, fromDirection) && !_blockRouteCondition.Invoke(destinationNode, destinationDirection);
            }

            // && binds tighter than ||, so each case reads (first leg && second leg) || (other
            // first leg && other second leg). For TopRight from (2,0): up to (1,0), then right to
            // (1,1). If either leg is blocked, right to (2,1), then up to (1,1) is tried.
            switch (fromDirection) {
                case RouteDirection.TopRight:
                    return TryGetSquare(nodesMap, currentNode, RouteDirection.Top, RouteDirection.Bottom, out var topNode) &&
                           TryGetSquare(nodesMap, topNode, RouteDirection.Right, RouteDirection.Left, out var topRightNode) ||
                           TryGetSquare(nodesMap, currentNode, RouteDirection.Right, RouteDirection.Left, out var rightNode) &&
                           TryGetSquare(nodesMap, rightNode, RouteDirection.Top, RouteDirection.Bottom, out topRightNode);
                case RouteDirection.RightBottom:
                    return TryGetSquare(nodesMap, currentNode, RouteDirection.Right, RouteDirection.Left, out rightNode) &&
                           TryGetSquare(nodesMap, rightNode, RouteDirection.Bottom, RouteDirection.Top, out var rightBottomNode) ||
                           TryGetSquare(nodesMap, currentNode, RouteDirection.Bottom, RouteDirection.Top, out var bottomNode) &&
                           TryGetSquare(nodesMap, bottomNode, RouteDirection.Right, RouteDirection.Left, out rightBottomNode);
                case RouteDirection.BottomLeft:
                    return TryGetSquare(nodesMap, currentNode, RouteDirection.Bottom, RouteDirection.Top, out bottomNode) &&
                           TryGetSquare(nodesMap, bottomNode, RouteDirection.Left, RouteDirection.Right, out var bottomLeftNode) ||
                           TryGetSquare(nodesMap, currentNode, RouteDirection.Left, RouteDirection.Right, out var leftNode) &&
                           TryGetSquare(nodesMap, leftNode, RouteDirection.Bottom, RouteDirection.Top, out bottomLeftNode);
                case RouteDirection.TopLeft:
                    return TryGetSquare(nodesMap, currentNode, RouteDirection.Top, RouteDirection.Bottom, out topNode) &&
                           TryGetSquare(nodesMap, topNode, RouteDirection.Left, RouteDirection.Right, out var topLeftNode) ||
                           TryGetSquare(nodesMap, currentNode, RouteDirection.Left, RouteDirection.Right, out leftNode) &&
                           TryGetSquare(nodesMap, leftNode, RouteDirection.Top, RouteDirection.Bottom, out topLeftNode);
                // Any direction value other than the eight handled here throws.
                default: throw new ArgumentException("Unsupported RouteDirection.");
            }
        }
    }
}
