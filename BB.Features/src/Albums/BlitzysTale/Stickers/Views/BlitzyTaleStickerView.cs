/*
 * Content view that shows one remotely loaded sticker image inside a container of fixed size.
 * SetData only assigns a resource path to the remote-resource child node.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Albums.BlitzysTale.Stickers.Views
{
    internal class BlitzyTaleStickerView : ContentViewBase
    {
        private readonly ContainerNode _content;
        private readonly RemoteResourceNode<RemoteResourceContentView> _stickerRemoteResourceNode;

        public BlitzyTaleStickerView(Game game, IRemoteResourceLoader loader, Size size)
        {
            _content = new ContainerNode(game) {BoundingRect = new Rectangle(size)};
            
            _stickerRemoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, loader, true);
            _content.AddChild(_stickerRemoteResourceNode);
        }

        public override ContainerNode Content => _content;

        public void SetData(string stickerPath)
        {
            _stickerRemoteResourceNode.Path = stickerPath;
        }

        protected override void OnDispose()
        {
            // The remote node is removed in dispose mode, so it is disposed along with the view,
            // before base disposal.
            _content.RemoveChild(_stickerRemoteResourceNode, ComponentRemoveMode.Dispose);
            base.OnDispose();
        }
    }
}
