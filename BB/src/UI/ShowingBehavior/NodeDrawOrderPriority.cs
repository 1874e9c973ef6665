/*
 * Ranks scene nodes by their draw-order path from the root. Each instance records the DrawOrder of
 * every node from the root down to the given node, and CompareTo walks two paths level by level.
 * The first differing level decides, so a node under a higher-ordered ancestor outranks any node
 * under a lower-ordered one.
 */
using System;
using System.Collections.Generic;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class NodeDrawOrderPriority : IComparable<NodeDrawOrderPriority>
    {
        /// <summary>
        /// Values are read once in the constructor, so later DrawOrder changes are not seen.
        /// </summary>
        private readonly List<int> _priorities;

        public NodeDrawOrderPriority (AbstractNode node)
        {
            _priorities = new List<int>();
            while (node != null)
            {
                // Inserting at the front while climbing leaves the root first; root 0, panel 3,
                // button 1 gives [0, 3, 1].
                _priorities.Insert(0, node.DrawOrder);
                node = node.Parent;
            }
        }

        public int CompareTo (NodeDrawOrderPriority other)
        {
            if (this == other)
            {
                return 0;
            }
            // A null other ranks below any instance.
            if (other == null)
            {
                return 1;
            }
            for (var i = 0; i < Math.Min(_priorities.Count, other._priorities.Count); i++)
            {
                if (_priorities[i] > other._priorities[i])
                {
                    return 1;
                }
                if (_priorities[i] < other._priorities[i])
                {
                    return -1;
                }
            }
            // Paths equal over their shared length compare as equal even when one is longer, so
            // [0, 3] and [0, 3, 1] give 0.
            return 0;
        }
    }
}
