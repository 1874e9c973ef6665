/*
 * A content view whose content is a remote resource node that loads an IJokerRewardView. Callers
 * set it up by chaining WithSize and WithPath, as the reward view factory does.
 */
using BB.Assets;
using BB.Assets.Download;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Joker.Views.Reward
{
    internal class JokerRewardContainerView : ContentViewBase, IJokerRewardContainerView
    {
        private readonly RemoteResourceNode<IJokerRewardView> _remoteResourceNode;

        public JokerRewardContainerView(Game game, IRemoteResourceLoader remoteResourceLoader)
        {
            _remoteResourceNode = new RemoteResourceNode<IJokerRewardView>(game, remoteResourceLoader, true);
        }

        /// <summary>
        /// The remote node itself is the content, so size and path set on it apply to the view.
        /// </summary>
        public override ContainerNode Content => _remoteResourceNode;

        /// <summary>
        /// Sets the node's bounding rectangle from the size and returns this so calls can be
        /// chained.
        /// </summary>
        public IJokerRewardContainerView WithSize(Size size)
        {
            _remoteResourceNode.BoundingRect = new Rectangle(size);
            return this;
        }

        /// <summary>
        /// Sets the remote resource path on the node and returns this.
        /// </summary>
        public IJokerRewardContainerView WithPath(string path)
        {
            _remoteResourceNode.Path = path;
            return this;
        }
    }
}
