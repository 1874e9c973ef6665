/*
 * Shortest-path search from a start node toward finish nodes over an adjacency map, under a
 * restriction. Following the Try pattern, it returns false when it finds no path.
 */
using System.Collections.Generic;

namespace BB.Bingo.Common.PathFinders
{
	internal interface IPathFinderAlgorithm<TNode>
	{
		bool TryFindShortestPath(
			TNode startNode,
			TNode[] finishNodes,
			IReadOnlyDictionary<TNode, IReadOnlyList<TNode>> movementMap,
			PathFinderRestriction<TNode> restriction,
			out TNode[] path);
	}
}
