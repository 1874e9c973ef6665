/*
 * Turns a 2D grid of nodes into an adjacency map, with diagonal moves as an option. A callback can
 * block the route from a node in any of the eight directions.
 */
using System;
using System.Collections.Generic;

namespace BB.Bingo.Common.PathFinders
{
	internal interface IPathFinderMovementMapBuilder<TNode>
	{
		IReadOnlyDictionary<TNode, IReadOnlyList<TNode>> BuildMovementMap(TNode[,] nodesMap, bool isDiagonalMovementEnabled, Func<TNode, RouteDirection, bool> blockRouteCondition);
	}

	internal enum RouteDirection
	{
		Top,
		Right,
		Bottom,
		Left,
		TopRight,
		RightBottom,
		BottomLeft,
		TopLeft
	}
}
