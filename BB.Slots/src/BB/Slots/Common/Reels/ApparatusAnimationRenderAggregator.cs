/*
 * Renders reel animations offscreen into one render target and shows the result twice, through an
 * animation texture node and a shadow texture node placed at the same origin. Initialize sets the
 * target's size and coordinate system and links the textures it produces to both display nodes.
 * Activate and Deactivate attach and detach the three nodes under the AnimRender and ShadowRender
 * containers given by the caller, and Dispose disposes them.
 */
using System;
using Monosyne;
using Monosyne.Graphics;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.Slots.Common.Views;
using static BB.MonosyneExt.TypeExtensions;

namespace BB.Slots.Common.Reels
{
    public class ApparatusAnimationRenderAggregator : IDisposable
    {
        public RenderTargetNode AnimRt => _animRt;

        private readonly RenderTargetNode _animRt;
        private readonly TextureRendererNode _animTexture;
        private readonly TextureRendererNode _shadowTexture;
        private readonly Game _game;

        public ApparatusAnimationRenderAggregator(Game game)
        {
            _game = game;
            _animRt = new RenderTargetNode(_game, 0);
            _animTexture = new TextureRendererNode(_game);
            _shadowTexture = new TextureRendererNode(_game);
        }

        public void Initialize(Vector2D origin, Size projectionSize)
        {
            _animRt.Renderer.Size = projectionSize;
            // The coordinate system starts at origin, so content at origin lands at the texture's
            // top-left corner.
            _animRt.Renderer.CoordinateSystem = new Rectangle(origin, projectionSize);
            _animRt.RenderStates.BlendState = _game.RenderSupport.BlendStatesManager.AlphaBlend;

            _animTexture.TransformModel.Position = origin;
            // Both display nodes show the whole target, from its corner to projectionSize, and are
            // placed back at origin.
            _animTexture.TextureRenderer.SourceFrame = new Rectangle(Vector2D.Zero, projectionSize);
            // Every time the target produces a texture, both the animation node and the shadow
            // node receive it.
            _animRt.Renderer.TextureReady += texture => _animTexture.TextureRenderer.Texture = texture;

            _shadowTexture.TransformModel.Position = origin;
            _shadowTexture.TextureRenderer.SourceFrame = new Rectangle(Vector2D.Zero, projectionSize);
            _animRt.Renderer.TextureReady += texture => _shadowTexture.TextureRenderer.Texture = texture;
        }

        public void Activate(IApparatusNodes nodes)
        {
            nodes.AnimRender.AddChild(_animRt);
            nodes.AnimRender.AddChild(_animTexture);
            nodes.ShadowRender.AddChild(_shadowTexture);
        }

        public void Deactivate(IApparatusNodes nodes)
        {
            nodes.AnimRender.RemoveChild(_animRt);
            nodes.AnimRender.RemoveChild(_animTexture);
            nodes.ShadowRender.RemoveChild(_shadowTexture);
        }

        public void Dispose()
        {
            AnimRt.DisposeIfNotNull();
            _animTexture.DisposeIfNotNull();
            _shadowTexture.DisposeIfNotNull();
        }
    }
}
