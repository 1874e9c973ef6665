/*
 * Wraps a remote-resource node, sized to the given size, that loads the content at the given path,
 * and exposes it as this view's content.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Inventory.CollectionItems.Views
{
    internal class CollectionItemGiftableView : ContentViewBase
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _content;

        public CollectionItemGiftableView(Game game, IRemoteResourceLoader remoteResourceLoader, Size size, string path)
        {
            _content = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader, true)
            {
                BoundingRect = new Rectangle(size)
            };

            // Path is assigned after BoundingRect is set in the initializer.
            _content.Path = path;
        }

        public override ContainerNode Content => _content;
    }
}
