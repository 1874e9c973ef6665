/*
 * Draws one target node with a colored glow around it. The target is rendered into an offscreen
 * texture, that texture feeds a glow pass, and the glow and the plain target texture are shown by
 * two texture nodes. AddTarget builds the glow and render-target children sized to the target plus
 * the outline radius, and RemoveTarget tears them down. Draw copies the public settings into both
 * renderers every frame, so property changes apply on the next draw. Only one target can be held
 * at a time.
 */
using System;
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics;
using Monosyne.Graphics.Effects;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.MonosyneExt.Scene
{
    /// <summary>
    /// Outline node
    /// </summary>
    public class OutlineNode : ContainerNode
    {
        /// <summary>
        /// Leaves room for the two texture nodes plus the glow and render-target nodes that are
        /// added for each target.
        /// </summary>
        private const int Capacity = 4;

        private readonly TextureRendererNode _glowTexture;
        private readonly TextureRendererNode _targetTexture;

        private GlowNode _glow;
        private RenderTargetNode _render;
        private AbstractNode _target;




        public OutlineNode(Game game) : base(game, Capacity)
        {
            _glowTexture = new TextureRendererNode(Game);
            // Added before the target texture node, so it comes first in drawing order.
            AddChild(_glowTexture);

            _targetTexture = new TextureRendererNode(Game);
            AddChild(_targetTexture);
        }

        /// <summary>
        /// Gets or sets outline multiplier
        /// </summary>
        public float OutlineMultiplier { get; set; }


        /// <summary>
        /// Gets or sets outline alpha multiplier
        /// </summary>
        public float AlphaMultiplier { get; set; }


        /// <summary>
        /// Gets or sets outline color
        /// </summary>
        public Color OutlineColor { get; set; }


        /// <summary>
        /// Gets or sets render target mode
        /// </summary>
        public RenderTargetRendererMode RenderMode { get; set; }


        public override void Draw(RenderContext renderContext)
        {
            if (_glow != null)
            {
                _glow.Renderer.Mode = RenderMode;
                _glow.Renderer.Color = OutlineColor;
                _glow.Renderer.AlphaMultiplier = AlphaMultiplier;
                _glow.Renderer.HorizontalMultiplier = OutlineMultiplier;
                _glow.Renderer.VerticalMultiplier = OutlineMultiplier;
            }

            if (_render != null)
            {
                _render.Renderer.Mode = RenderMode;
            }

            base.Draw(renderContext);
        }

        /// <summary>
        /// Add target to outline
        /// </summary>
        public void AddTarget(AbstractNode target, OutlineParams parameters)
        {
            // A second target needs a RemoveTarget call first.
            if (_target != null)
            {
                throw new Exception($"Another target is still in {nameof(OutlineNode)}!");
            }

            _target = target;

            // The target is padded by the radius on each side; for example, 100x50 with radius 8
            // gives 116x66.
            var size = new Size(
                parameters.TargetSize.Width + parameters.OutlineRadius * 2,
                parameters.TargetSize.Height + parameters.OutlineRadius * 2);

            BoundingRect = new Rectangle(size);

            _glowTexture.TextureRenderer.Size = size;
            _targetTexture.TextureRenderer.Size = size;

            _glow = AddGlow(size, parameters.OutlineRadius);
            AddChild(_glow);
            _render = CreateRender(size, parameters.RenderOffset);
            AddChild(_render);

            // The target becomes a child of the render target, so it is drawn into the offscreen
            // texture instead of directly.
            _render.AddChild(_target);
        }

        /// <summary>
        /// Remove target from outline
        /// </summary>
        public void RemoveTarget(ComponentRemoveMode targetRemoveMode)
        {
            if (_render != null)
            {
                // Only the target follows the caller's remove mode; the glow and render nodes are
                // always disposed.
                _render.RemoveChild(_target, targetRemoveMode);
            }

            RemoveChild(_glow, ComponentRemoveMode.Dispose);
            RemoveChild(_render, ComponentRemoveMode.Dispose);

            _target = null;
            _glow = null;
            _render = null;
        }


        private GlowNode AddGlow(Size size, int radius)
        {
            var glow = new GlowNode(Game);
            glow.Renderer.Size = size;
            glow.Renderer.HorizontalRadius = radius;
            glow.Renderer.VerticalRadius = radius;

            // The finished glow result is shown by the glow texture node.
            glow.Renderer.TextureReady += texture => _glowTexture.TextureRenderer.Texture = texture;

            return glow;
        }

        private RenderTargetNode CreateRender(Size size, Vector2D offset)
        {
            var render = new RenderTargetNode(Game, 1);
            render.Renderer.Size = size;
            render.Renderer.CoordinateSystem = new Rectangle(offset, size);
            render.RenderStates.BlendState = Game.RenderSupport.BlendStatesManager.AlphaBlend;

            // Each finished render feeds both the glow input and the target texture node; the
            // handler reads _glow when the event fires, not when it is subscribed.
            render.Renderer.TextureReady += texture => _glow.Renderer.Texture = texture;
            render.Renderer.TextureReady += texture => _targetTexture.TextureRenderer.Texture = texture;

            return render;
        }
    }
}
