/*
 * Finds a shortest path over a prebuilt adjacency map by breadth-first wave expansion. The start
 * gets step 0, and each dequeued node gives every unvisited neighbour it may move to its own step
 * plus one. The first finish node dequeued ends the search, and the path is rebuilt backwards from
 * the step values. StepValue is stored on the nodes themselves, so two searches over shared nodes
 * cannot run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Bingo.Common.PathFinders.LeeAlgorithm {
    internal class LeeAlgorithm<TNode> : IPathFinderAlgorithm<TNode> where TNode : LeeAlgorithmNodeModelBase  {
        public bool TryFindShortestPath(TNode startNode, TNode[] finishNodes, IReadOnlyDictionary<TNode, IReadOnlyList<TNode>> movementMap, PathFinderRestriction<TNode> restriction, out TNode[] path) {
            // Throws only when the start is absent from the map or every finish node is. Some
            // finish nodes missing from the map is allowed.
            if (!movementMap.ContainsKey(startNode) || finishNodes.All(x => !movementMap.ContainsKey(x))) {
                throw new ArgumentException("Movement map doesn't contain any start or finish nodes!");
            }

            // -1 marks a node unvisited. The reset is needed because step values stay on the nodes
            // after any earlier search.
            movementMap.Keys.ForEach(x => x.StepValue = -1);

            startNode.StepValue = 0;
            var nodeQueue = new Queue<TNode>();
            nodeQueue.Enqueue(startNode);

            while (nodeQueue.Any()) {
                var node = nodeQueue.Dequeue();

                // Testing on dequeue still gives a shortest path, because the queue holds nodes in
                // order of step value.
                if (finishNodes.Contains(node)) {
                    path = BuildPath(movementMap, node, restriction);
                    return true;
                }

                foreach (var neighbor in movementMap[node]) {
                    // A restriction returning true blocks the move from node to neighbour, so a
                    // blocked edge never labels its target.
                    if (neighbor.StepValue == -1 && !restriction.Apply(node, neighbor)) {
                        neighbor.StepValue = node.StepValue + 1;
                        nodeQueue.Enqueue(neighbor);
                    }
                }
            }

            // The wave ran out without reaching any finish node, so there is no path and the out
            // value is null.
            path = null;
            return false;
        }

        /// <summary>
        /// Walks back from the finish by choosing a neighbour whose step value is one lower and
        /// from which the restriction allows the move. With finish step 3 this builds a 4-node
        /// path from start to finish.
        /// </summary>
        private static TNode[] BuildPath(IReadOnlyDictionary<TNode, IReadOnlyList<TNode>> movementMap, TNode finish, PathFinderRestriction<TNode> restriction) {
            var current = finish;
            var index = finish.StepValue;
            // The array is sized step plus one because the start has step 0. It is filled from the
            // back.
            var path = new TNode[index + 1];
            path[index] = current;

            while (current.StepValue > 0) {
                current = movementMap[current].First(x => x.StepValue == (current.StepValue - 1) && !restriction.Apply(x, current));
                path[--index] = current;
            }

            return path;
        }
    }
}
