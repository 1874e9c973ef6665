/*
 * Stores a render-node position as a mutable value. After SetPosition replaces it, later reads of
 * Position return the new value.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    public class RenderNodePositionInfo : RenderNodePositionInfoBase {
        private Vector2D _position;

        public RenderNodePositionInfo(AbstractNode node, Vector2D position, string resourceTag) : base(node, resourceTag) {
            _position = position;
        }

        public override Vector2D Position => _position;

        public void SetPosition(Vector2D position) {
            _position = position;
        }
    }
}
