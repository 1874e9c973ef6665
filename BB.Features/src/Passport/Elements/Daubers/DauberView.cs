/*
 * Shows a dauber whose graphic is loaded from a remote resource path, optionally wrapped in a
 * shadow and glow effect node. When the wrapper exists it owns the resource node and becomes
 * Content, so placement and tint apply to the wrapper. DauberNode always exposes the inner
 * resource node for sizing.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Elements.Daubers
{
    public class DauberView : ContentViewBase, IDauberView
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        private readonly ShadowAndGlowEffectNode _shadowAndGlowEffectNode;

        public DauberView(Game game, IRemoteResourceLoader loader, bool fadeAnimationEnabled = true, bool withShadow = true) 
        {
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, fadeAnimationEnabled);
            if (withShadow)
            {
                _shadowAndGlowEffectNode = new ShadowAndGlowEffectNode(game);
                _shadowAndGlowEffectNode.SetView(_remoteResourceNode);
                _shadowAndGlowEffectNode.AddOwnership(_remoteResourceNode);
            }
        }

        /// <summary>
        /// Without a shadow node the null-coalescing falls back to the bare resource node.
        /// </summary>
        public override ContainerNode Content => (ContainerNode)_shadowAndGlowEffectNode ?? _remoteResourceNode;

        public ContainerNode DauberNode => _remoteResourceNode;

        public string DauberPath
        {
            set => _remoteResourceNode.Path = value;
        }

        public Color Color
        {
            // The tint goes on Content, so with a shadow the wrapper is tinted rather than the
            // inner node alone.
            set => Content.TransformModel.Color = value;
        }

        protected override void OnDispose()
        {
            _remoteResourceNode.Dispose();
            // The shadow node is null when withShadow was false, hence the null-tolerant dispose.
            _shadowAndGlowEffectNode.DisposeIfNotNull();
        }
    }
}
