/*
 * Finds a placeholder node by id under a root node and reports its world position, for use as a
 * fly start or target point. The three methods differ only in how they get that position. The
 * first transforms the local position through the parent. The second recomputes the placeholder's
 * world transform first. The third reads the world transform as it already stands. Each returns
 * false with Vector2D.Zero when no node has the id.
 */
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    internal class FlyRewardPointsComponent
    {
        private readonly AbstractNode _rootNode;

        public FlyRewardPointsComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
        }

        public bool TryCalculateLocalToWorldRewardPoint(string placeholderId, out Vector2D point)
        {
            var placeholder = _rootNode.FindById<AbstractNode>(placeholderId);
            if (placeholder == null)
            {
                point = Vector2D.Zero;
                return false;
            }
            // Converts the local position through the parent, so the found node must have a
            // parent. The node's own stored world transform is left unchanged.
            point = placeholder.Parent.CalculateLocalToWorld(placeholder.TransformModel.Position);
            return true;
        }

        public bool TryCalculateWorldParamsRewardPoint(string placeholderId, out Vector2D point)
        {
            var placeholder = _rootNode.FindById<AbstractNode>(placeholderId);
            if (placeholder == null)
            {
                point = Vector2D.Zero;
                return false;
            }
            // Recomputes and stores the world transform from the parent's transform model, so the
            // result is current even if the stored value was out of date.
            placeholder.TransformModel.CalculateWorldParams(placeholder.Parent.TransformModel);
            point = placeholder.TransformModel.WorldTransform.Position;
            return true;
        }

        public bool TryGetRewardPoint(string placeholderId, out Vector2D point)
        {
            var placeholder = _rootNode.FindById<AbstractNode>(placeholderId);
            if (placeholder == null)
            {
                point = Vector2D.Zero;
                return false;
            }
            // Nothing is recomputed here; the result is whatever world transform was last
            // calculated for the node.
            point = placeholder.TransformModel.WorldTransform.Position;
            return true;
        }
        
    }
}
