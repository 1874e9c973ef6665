/*
 * Wraps a remotely loaded resource as view content. A RemoteResourceNode with the given size and
 * path is built once in the constructor, and Content returns it on every access.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.Views
{
    internal class ScratchCardsRewardView : ContentViewBase
    {
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;
        public ScratchCardsRewardView(Game game, IRemoteResourceLoader  remoteResourceLoader, string rewardPath, Size size)
        {
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader, true)
            {
                BoundingRect = new Rectangle(size),
                Path = rewardPath,
            };
        }

        public override ContainerNode Content => _remoteResourceNode;
    }
}
