/*
 * Renders a target subtree into an off-screen texture sized to the current projection, blurs it,
 * and draws the blurred result as a texture that can be darkened. Textures move along via
 * TextureReady events: the render target's output becomes the blur input, and the blur's output
 * becomes what the texture node draws. All three nodes sit under one render-states node whose
 * vertex-colour effect adds texture colour.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Graphics.Effects;
using Monosyne.Scene.V3;

namespace BB.UI.Snapshots
{
    public class SnapshotNode : ContainerNode
    {
        private readonly RenderStatesNode _renderStatesNode;
        private readonly RenderTargetNode _renderTargetNode;
        private readonly TextureNode _textureNode;
        private readonly BlurNode _blurNode;
        private AbstractNode _target;

        public SnapshotNode(Game game, float fade = 0, int blurRadius = 0) : base(game)
        {
            _renderStatesNode = new RenderStatesNode(game);
            _renderTargetNode = new RenderTargetNode(Game);
            _textureNode = new TextureNode(Game);
            _blurNode = new BlurNode(game);
            _renderStatesNode.RenderStates.Effect = new VertexColor(game.RenderSupport) {TextureFunction = TextureFunction.Add};
            // Both renderers run in Source mode, the render target producing the input the blur
            // node consumes.
            _renderTargetNode.Renderer.Mode = _blurNode.Renderer.Mode = Monosyne.Renderers.RenderTargetRendererMode.Source;
            _renderTargetNode.Renderer.TextureReady += t => _blurNode.Renderer.Texture = t;
            _blurNode.Renderer.TextureReady += t => _textureNode.TextureRenderer.Texture = t;
            // Size and position are taken from the projection only once, here.
            UpdateNodes();
            Fade = fade;
            BlurRadius = blurRadius;
            _renderStatesNode.AddChild(_renderTargetNode);
            _renderStatesNode.AddChild(_textureNode);
            _renderStatesNode.AddChild(_blurNode);
            AddChild(_renderStatesNode);
        }
        
        private int BlurRadius
        {
            set { _blurNode.Renderer.HorizontalRadius = _blurNode.Renderer.VerticalRadius = value; }
        }

        private float Fade
        {
            set
            {
                // A fade of 0 gives white, leaving the texture undarkened; 0.25 gives 0.75 on each
                // channel, with alpha kept at 1.
                float factor = 1 - value;
                _textureNode.TransformModel.Color = new Color(new ColorF(factor, factor, factor, 1));
            }
        }

        public AbstractNode Target
        {
            get => _target;
            set
            {
                // The old target is detached before the new one is attached, so only the latest
                // target is rendered.
                _renderTargetNode.RemoveChild(_target);
                _target = value;
                _renderTargetNode.AddChild(_target);
            }
        }

        private void UpdateNodes()
        {
            var projection = Game.GetCurrentProjection();
            _renderTargetNode.Renderer.CoordinateSystemF = projection;
            _blurNode.Renderer.Size = _renderTargetNode.Renderer.Size = new Size(projection.Size());
            _textureNode.TransformModel.Position = projection.Position();
        }
    }
}
