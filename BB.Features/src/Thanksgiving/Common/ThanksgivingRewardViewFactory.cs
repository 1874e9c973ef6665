/*
 * Creates the Thanksgiving progress boost reward view. Each call builds a new remote resource node
 * sized to the requested size, points it at the path from IThanksgivingPathResolver, and wraps it
 * in a RewardItemContentView.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Thanksgiving.Common
{
  [UsedImplicitly]
  internal class ThanksgivingRewardViewFactory : IThanksgivingRewardViewFactory
  {
    private readonly Game _game;
    private readonly IRemoteResourceLoader _remoteResourceLoader;
    private readonly IThanksgivingPathResolver _pathResolver;

    public ThanksgivingRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader, IThanksgivingPathResolver pathResolver)
    {
      _game = game;
      _remoteResourceLoader = remoteResourceLoader;
      _pathResolver = pathResolver;
    }

    public IContentView CreateProgressBoostView(Size size)
    {
      // The bounds and path are set in the object initializer, after the node has been constructed
      // with the game and the loader.
      var source = new RemoteResourceNode<RemoteResourceContentView>(
        _game,
        _remoteResourceLoader)
      {
        BoundingRect = new Rectangle(size),
        Path = _pathResolver.ResolveProgressBoostViewPath()
      };

      return new RewardItemContentView(source);
    }
  }
}
