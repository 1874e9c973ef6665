/*
 * Builds the movement parameters for flying an item to the progress bar. Also works out, for a
 * vertical stack of nodes, where each node must go so that the gaps between neighbours close.
 * GetCollectItemMoveParams feeds DaubIMeterItemCollectMoveAction. CreateYClaspPositionsMap builds
 * the map that DaubOMeterAnimator plays forward and backward, and that ResetClaspToDefault uses to
 * restore local positions.
 */
namespace BB.Bingo.RoomModules.DaubOMeter.Common
{
    using System.Collections.Generic;

    using BB.Bingo.Common.Actions;
    using BB.Bingo.Common.Extentions;
    using BB.Bingo.Common.Utils;

    using Monosyne;
    using Monosyne.Scene.V3;

    internal static class DaubOMeterAnimationUtils
    {
        public static MovementParams GetCollectItemMoveParams(Vector2D fromPoint, Vector2D toPoint, AbstractNode container)
        {
            // Each endpoint is repeated, so the path has four points but only two distinct ones.
            // All four are then converted into the container's space before the movement uses
            // them.
            Vector2D[] pathPoints = new[] { fromPoint, fromPoint, toPoint, toPoint };
            for (int i = 0; i < pathPoints.Length; i++)
            {
                pathPoints[i] = container.CalculateWorldToLocal(pathPoints[i]);
            }

            return new MovementParams
            {
                PathPoints = pathPoints,
                DurationMs = DaubOMeterConstants.MoveItemDurationMs,
                Scale = true,
                ScaleCoeff = DaubOMeterConstants.MoveItemScale
            };
        }

        /// <summary>
        /// offsetsMap[i] is the total upward shift of node i, gathered from every gap above it.
        /// Example with zeroYOffset 0: node0 at y 0 is 40 high, and node1 at y 50 gives a gap of
        /// 50-40=10, so it moves to y 40. Node2 at y 100 with node1 40 high adds 10 more, so it
        /// moves by 20 to y 80. The nodes are assumed to be ordered by increasing Y. An empty array
        /// gives an empty map. A repeated node makes Dictionary.Add throw.
        /// </summary>
        public static Dictionary<AbstractNode, CollapseInfo> CreateYClaspPositionsMap(AbstractNode[] nodes, float zeroYOffset = 0)
        {
            var map = new Dictionary<AbstractNode, CollapseInfo>(nodes.Length);
            var offsetsMap = new float[nodes.Length];

            for (int i = 0; i < nodes.Length; i++)
            {
                AbstractNode node = nodes[i];
                Vector2D resetPos = node.TransformModel.Position;
                Vector2D fromWorldPos = node.TransformModel.WorldTransform.Position;

                if (i == 0)
                {
                    offsetsMap[i] = zeroYOffset;
                }
                else
                {
                    AbstractNode prevNode = nodes[i - 1];
                    float diffBetweenNodes = fromWorldPos.Y - prevNode.TransformModel.WorldTransform.Position.Y;
                    RectangleF itemBoundingRectangle = new RectangleF();
                    // Finds the previous node's height in world space from its world position,
                    // origin, local bounds and world transform.
                    RectangleExtension.BoundingRectangle(prevNode.TransformModel.WorldTransform.Position, prevNode.TransformModel.Origin, prevNode.BoundingRect, prevNode.TransformModel.WorldTransform.Transform, ref itemBoundingRectangle);
                    float offsetToMove = diffBetweenNodes - itemBoundingRectangle.Height;
                    offsetsMap[i] = offsetToMove + offsetsMap[i - 1];
                }

                // Only Y changes; X stays at the node's current world X.
                Vector2D toWorldPos = new Vector2D(fromWorldPos.X, fromWorldPos.Y - offsetsMap[i]);
                map.Add(node, new CollapseInfo(toWorldPos, fromWorldPos, resetPos));
            }

            return map;
        }

        public static void ResetClaspToDefault(Dictionary<AbstractNode, CollapseInfo> claspInfoMap)
        {
            foreach (KeyValuePair<AbstractNode, CollapseInfo> keyValuePair in claspInfoMap)
            {
                AbstractNode node = keyValuePair.Key;
                CollapseInfo claspInfo = keyValuePair.Value;
                // Restores the local position recorded before the clasp, which undoes any clasp or
                // unclasp movement.
                node.TransformModel.Position = claspInfo.ResetPosition;
            }
        }
    }
}
