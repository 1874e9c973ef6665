/*
 * Layout of one custom glyph view: the node to draw, plus the position and scale that PrepareNode
 * writes into its transform.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.CustomGlyph
{
    public class CustomGlyphRenderNodeInfo : RenderNodeInfo<AbstractNode>
    {
        public readonly Vector2D Position;
        public readonly Vector2D Scale;

        public CustomGlyphRenderNodeInfo(AbstractNode node, Vector2D position, Vector2D scale) : base(node, false)
        {
            Position = position;
            Scale = scale;
        }
    }
}
