/*
 * Produces a sticker image from three remote resources. A container layout loads first. When it
 * arrives, it is placed in a render target whose texture is shown by a texture renderer, uniformly
 * fitted into _size. The sticker art, wrapped in a colour-correction node and drawn through
 * HolidayAlbumStickerEffectsNode with its outline, goes into the container's sticker slot, and the
 * shadow goes into the shadow slot. The sticker and shadow paths from SetData are applied only
 * once the container has loaded.
 */
using Monosyne;
using Monosyne.Components;
using Monosyne.Graphics;
using Monosyne.Graphics.Effects;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;

namespace BB.Features.Albums.Holiday.Stickers.Views
{
    public class HolidayAlbumStickerView : ContentViewBase
    {
        /// <summary>
        /// Target box for the uniform fit computed in OnViewLoaded.
        /// </summary>
        private readonly Size _size;
        private readonly RenderTargetNode _renderTargetNode;
        private readonly TextureRendererNode _textureRendererNode;
        private readonly RemoteResourceNode<IHolidayAlbumStickerContainerView> _containerRemoteResourceNode;
        private readonly RemoteResourceNode<RemoteResourceContentView> _shadowRemoteResourceNode;
        private readonly RemoteResourceNode<RemoteResourceContentView> _stickerRemoteResourceNode;
        private readonly HolidayAlbumStickerEffectsNode _stickerEffectsNode;
        private readonly ColorCorrectionNode _stickerColorCorrectionNode;

        /// <summary>
        /// These paths are held until the container loads and are then assigned to their resource
        /// nodes.
        /// </summary>
        private string _stickerPath;
        private string _shadowPath;
        private IHolidayAlbumStickerContainerView _stickerContainerView;

        public HolidayAlbumStickerView(Game game, IRemoteResourceLoader loader, Size size)
        {
            _size = size;
            Content = new ContainerNode(game) { BoundingRect = new Rectangle(size) };
            _textureRendererNode = new TextureRendererNode(game);
            _renderTargetNode = new RenderTargetNode(game);
            _renderTargetNode.RenderStates.BlendState = game.RenderSupport.BlendStatesManager.AlphaBlend;
            // The render target runs in Static mode and is invalidated whenever the shadow or
            // sticker finishes loading, so late images reach the captured texture. Each ready
            // texture is handed to the texture renderer.
            _renderTargetNode.Renderer.Mode = RenderTargetRendererMode.Static;
            _renderTargetNode.Renderer.TextureReady += t => _textureRendererNode.TextureRenderer.Texture = t;
            _containerRemoteResourceNode = new RemoteResourceNode<IHolidayAlbumStickerContainerView>(game, loader);
            _containerRemoteResourceNode.ViewLoaded += OnViewLoaded;
            _shadowRemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader);
            _shadowRemoteResourceNode.ViewLoaded += a => _renderTargetNode.Invalidate();
            _stickerRemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader);
            _stickerRemoteResourceNode.ViewLoaded += a => _renderTargetNode.Invalidate();
            _stickerColorCorrectionNode = new ColorCorrectionNode(game);
            // The effect combines the vertex colour and colour offset interfaces, matching the
            // TransformModel.Color and ColorCorrectionModel.ColorOffset values written in
            // HolidayAlbumStickerReferenceRenderNode.PrepareNode.
            _stickerColorCorrectionNode.RenderStates.Effect = game.RenderSupport.EffectFactory.CreateEffect(VertexColor.InterfaceMask | ColorOffset.InterfaceMask);
            _stickerColorCorrectionNode.AddChild(_stickerRemoteResourceNode);
            _stickerEffectsNode = new HolidayAlbumStickerEffectsNode(game);
            // The view is set here in the constructor, so each later ShowEnabled or ShowDisabled
            // call rebuilds the outline draw list at once.
            _stickerEffectsNode.SetView(_stickerColorCorrectionNode);
        }

        public override ContainerNode Content { get; }

        public void SetData(string containerPath, string stickerPath, string shadowPath, bool enabled)
        {
            _stickerPath = stickerPath;
            _shadowPath = shadowPath;
            // Only the container path is assigned right away. The stored sticker and shadow paths
            // are used in OnViewLoaded.
            _containerRemoteResourceNode.Path = containerPath;

            if (enabled)
            {
                _stickerEffectsNode.ShowEnabled();
            }
            else
            {
                _stickerEffectsNode.ShowDisabled();
            }
        }

        protected override void OnDispose()
        {
            // Unsubscribing first keeps a container that finishes loading during teardown from
            // attaching nodes again.
            _containerRemoteResourceNode.ViewLoaded -= OnViewLoaded;
            if (_stickerContainerView != null)
            {
                // The container's remove methods dispose by default. Detach keeps ownership with
                // this class, which disposes those nodes explicitly below.
                _stickerContainerView.RemoveSticker(_stickerEffectsNode, ComponentRemoveMode.Detach);
                _stickerContainerView.RemoveShadow(_shadowRemoteResourceNode, ComponentRemoveMode.Detach);
            }

            _stickerEffectsNode.Dispose();
            _shadowRemoteResourceNode.Dispose();
            // Each child is detached from the node built around it before either one is disposed,
            // so each node is disposed exactly once, by its owner here.
            _stickerColorCorrectionNode.RemoveChild(_stickerRemoteResourceNode, ComponentRemoveMode.Detach);
            _stickerRemoteResourceNode.Dispose();
            _stickerColorCorrectionNode.Dispose();

            Content.RemoveChild(_renderTargetNode, ComponentRemoveMode.Detach);
            _renderTargetNode.RemoveChild(_containerRemoteResourceNode, ComponentRemoveMode.Detach);
            _containerRemoteResourceNode.Dispose();
            _renderTargetNode.Dispose();

            Content.RemoveChild(_textureRendererNode, ComponentRemoveMode.Detach);
            _textureRendererNode.Dispose();

            base.OnDispose();
        }

        private void OnViewLoaded(IHolidayAlbumStickerContainerView stickerContainerView)
        {
            var rect = stickerContainerView.Content.BoundingRect;
            // Assuming Uniform fitting, a 200x400 container fitted into a 100x100 _size gets scale
            // 0.25. A bounding rect of (0, 0, 200, 400) then yields a target of (0, 0, 50, 100).
            var scale = Stretch.CalculateScale(StretchMode.Uniform, StretchDirection.None, _size, rect.Size());
            var targetSize = new Rectangle((int)(scale.X * rect.X), (int)(scale.Y * rect.Y), (int)(scale.X * rect.Width), (int)(scale.Y * rect.Height));
            _textureRendererNode.TransformModel.Position = targetSize.Position();
            Content.AddChild(_textureRendererNode);
            // The coordinate system is the container's unscaled bounding rect, while the output
            // size is the scaled one. The render target therefore maps the full layout onto
            // targetSize pixels.
            _renderTargetNode.Renderer.CoordinateSystem = stickerContainerView.Content.BoundingRect;
            _renderTargetNode.Renderer.Size = targetSize.Size();
            _renderTargetNode.AddChild(_containerRemoteResourceNode);
            Content.AddChild(_renderTargetNode);

            // The sticker and shadow nodes are hosted before their paths are set, so each resource
            // loads into a node that already sits inside the render target's content.
            stickerContainerView.AddSticker(_stickerEffectsNode);
            stickerContainerView.AddShadow(_shadowRemoteResourceNode);

            _stickerRemoteResourceNode.Path = _stickerPath;
            _shadowRemoteResourceNode.Path = _shadowPath;

            // Kept so that OnDispose can detach the hosted nodes from this container.
            _stickerContainerView = stickerContainerView;
        }
    }
}
