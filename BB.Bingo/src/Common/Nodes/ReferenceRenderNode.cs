/*
 * A reference render node keeps its position entries sorted by resource tag and copies each
 * entry's current position onto its node when preparing it. A second entry type also carries a
 * colour.
 */
using BB.Assets.Nodes;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Common.Nodes {
    public class ReferenceRenderNode : ReferenceRenderNodeBase<RenderNodePositionInfoBase, AbstractNode> {
        public ReferenceRenderNode(Game game) : base(game, new SortedCollection<RenderNodePositionInfoBase>(RenderNodePositionInfoResourceTagComparer.Default)) { }

        protected override AbstractNode PrepareNode(RenderNodePositionInfoBase info) {
            // Position is read at each call, so dynamic entries are re-evaluated every time their
            // node is prepared.
            info.Node.TransformModel.Position = info.Position;
            return info.Node;
        }
    }

    public class RenderNodeColorInfo : RenderNodePositionInfo {
        public readonly Color Color;

        public RenderNodeColorInfo(AbstractNode node, Vector2D position, Color color, string resourceTag) : base(node, position, resourceTag) {
            Color = color;
        }
    }
}
