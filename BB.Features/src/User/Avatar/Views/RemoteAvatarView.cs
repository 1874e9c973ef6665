/*
 * Shows an avatar downloaded through the remote resource loader. A RemoteResourceNode sized to the
 * requested bounds is the view's content, and setting Path tells the node what to load. The node's
 * load and error events are relayed as this view's Loaded and LoadError events.
 */
using System;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.User.Avatar.Views
{
    public class RemoteAvatarView : ContentViewBase, IRemoteAvatarView
    {
        /// <summary>
        /// Both events start with empty handlers, so the relays can raise them without a null check
        /// even when nobody has subscribed.
        /// </summary>
        public event Action<string> LoadError = path => {};
        public event Action Loaded = () => {};

        public RemoteAvatarView
            (
                Game game,
                IRemoteResourceLoader remoteResourceLoader,
                Size size
            )
        {
            _content = new RemoteResourceNode<RemoteResourceContentView>(game: game, loader: remoteResourceLoader);
            _content.BoundingRect = new Rectangle(size);

            _content.ViewLoaded += OnViewLoaded;
            _content.ViewLoadError += OnViewLoadError;
        }

        public override ContainerNode Content => _content;

        public string Path
        {
            set
            {
                _content.Path = value;
            }
        }

        /// <summary>
        /// Unsubscribes from the node before base disposal, so a load that finishes afterwards no
        /// longer reaches this view's handlers.
        /// </summary>
        protected override void OnDispose()
        {
            _content.ViewLoaded -= OnViewLoaded;
            _content.ViewLoadError -= OnViewLoadError;

            base.OnDispose();
        }

        private void OnViewLoaded(RemoteResourceContentView resource)
        {
            Loaded();
        }

        private void OnViewLoadError(string path)
        {
            LoadError(path);
        }

        private readonly RemoteResourceNode<RemoteResourceContentView> _content;
    }
}
