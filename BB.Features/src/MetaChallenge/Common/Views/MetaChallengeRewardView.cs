/*
 * Shows a reward image loaded from a remote path, sized to a given rectangle, as the view's
 * content.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.MetaChallenge.Common.Views
{
	public class MetaChallengeRewardView : ContentViewBase
	{
		private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

		public MetaChallengeRewardView(Game game, IRemoteResourceLoader remoteResourceLoader)
		{
			// The node is created once and reused; SetData only changes its bounds and path.
			_remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(game, remoteResourceLoader, true);
		}

		public override ContainerNode Content => _remoteResourceNode;

		public void SetData(string rewardPath, Size size)
		{
			// The bounds are set before the path that starts loading.
			_remoteResourceNode.BoundingRect = new Rectangle(size);
			_remoteResourceNode.Path = rewardPath;
		}
	}
}
