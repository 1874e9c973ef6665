/*
 * Container node that draws a given view several times through an inner reference render node: six
 * copies tinted with the shadow color, then one in the template color at the view's own position.
 * Each color setter and SetView rebuilds the list of draw infos, so a change takes effect at once.
 */
using BB.Assets.Nodes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Utils
{
    public class ShadowAndGlowEffectNode : ContainerNode
    {
        private static readonly Color DefaultTemplateColor = Color.White;
        private static readonly Color DefaultShadowColor = Color.Black;
        private const int GlowBorder = 1;
        private const int ShadowSize = 2;

        private readonly TemplateReferenceRenderNode _node;
        private AbstractNode _view;
        private Color _templateColor;
        private Color _shadowColor;

        /// <summary>
        /// GlowBorder goes to the base constructor; the color setters below call Refresh, which
        /// does nothing until SetView supplies a view.
        /// </summary>
        public ShadowAndGlowEffectNode(Game game) : base(game, GlowBorder)
        {
            _node = new TemplateReferenceRenderNode(Game);
            AddChild(_node);

            TemplateColor = DefaultTemplateColor;
            ShadowColor = DefaultShadowColor;
        }

        public Color TemplateColor
        {
            private get => _templateColor;
            set
            {
                _templateColor = value;
                Refresh();
            }
        }

        public Color ShadowColor
        {
            private get => _shadowColor;
            set
            {
                _shadowColor = value;
                Refresh();
            }
        }

        public void SetView(AbstractNode view)
        {
            _view = view;
            Refresh();
        }

        private void Refresh()
        {
            if (_view != null)
            {
                _node.Clear();
                var view = _view;
                // The base position is read from the view at this moment; four copies sit one unit
                // away on each axis, and two more are offset three units along y and one unit
                // either way on x.
                var position = view.TransformModel.Position;
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(1, 0), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(0, -1), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(-1, 0), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(0, 1), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(1, 3), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position + new Vector2D(-1, 3), ShadowColor));
                _node.Infos.Add(new TemplateRenderNodeInfo(view, position, TemplateColor));
            }
        }
        
        private sealed class TemplateReferenceRenderNode : ReferenceRenderNodeBase<TemplateRenderNodeInfo, AbstractNode>
        {
            public TemplateReferenceRenderNode(Game game) : base(game, null)
            {
                
            }
            
            /// <summary>
            /// Moves and tints the shared view node itself, not a copy, so every prepared info
            /// rewrites the same node's position and color, and the node keeps whatever the last
            /// prepared info set.
            /// </summary>
            protected override AbstractNode PrepareNode(TemplateRenderNodeInfo info)
            {
                info.Node.TransformModel.Position = info.Position;
                info.Node.TransformModel.Color = info.Color;
                return info.Node;
            }
        }

        private sealed class TemplateRenderNodeInfo : RenderNodeInfo<AbstractNode>
        {
            public readonly Vector2D Position;
            public readonly Color Color;

            public TemplateRenderNodeInfo(AbstractNode node, Vector2D position, Color color) : base(node, false)
            {
                Position = position;
                Color = color;
            }
        }
    }
}
