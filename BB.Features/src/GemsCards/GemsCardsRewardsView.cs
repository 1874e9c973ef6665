/*
 * Content view that shows a remotely loaded resource. The constructor creates a RemoteResourceNode
 * whose bounding rect matches the given size, then points it at the reward path. Content returns
 * that node as the view's content.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Settings;
using Monosyne.Utils;

namespace BB.Features.GemsCards
{
  public class GemsCardsRewardsView : ContentViewBase, IGemsCardsRewardsView
  {
    private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

    public GemsCardsRewardsView(string rewardPath, Size size, Game game, IRemoteResourceLoader remoteResourceLoader)
    {
      _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView> (game, remoteResourceLoader)
      {
        BoundingRect = new Rectangle(size)
      };

      _remoteResourceNode.Path = rewardPath;
    }

    public override ContainerNode Content { get { return _remoteResourceNode; } }
  }
}
