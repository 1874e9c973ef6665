/*
 * Base for render-node entries that pair a node with a resource tag and leave the position to
 * subclasses, stored or computed.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    public abstract class RenderNodePositionInfoBase : RenderNodeInfo<AbstractNode> {
        public readonly string ResourceTag;

        protected RenderNodePositionInfoBase(AbstractNode node, string resourceTag) : base(node, false) {
            ResourceTag = resourceTag;
        }

        public abstract Vector2D Position { get; }
    }
}
