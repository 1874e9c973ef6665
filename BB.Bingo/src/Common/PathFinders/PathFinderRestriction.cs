/*
 * Wraps a caller-supplied predicate over a from node and a to node. Apply returning true means the
 * path finder treats that move as blocked.
 */
using System;

namespace BB.Bingo.Common.PathFinders {
    internal class PathFinderRestriction<TNode> {
        private readonly Func<TNode, TNode, bool> _blockRouteCondition;

        public PathFinderRestriction(Func<TNode, TNode, bool> blockRouteCondition) {
            _blockRouteCondition = blockRouteCondition;
        }

        public bool Apply(TNode from, TNode to) {
            return _blockRouteCondition.Invoke(from, to);
        }
    }
}
