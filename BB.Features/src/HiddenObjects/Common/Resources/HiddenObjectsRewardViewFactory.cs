/*
 * Creates reward icon views for hidden objects symbols and hints, each backed by a remotely loaded
 * resource whose path comes from the path resolver for the given theme.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards.Views;

using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.HiddenObjects.Common.Resources
{
  internal class HiddenObjectsRewardViewFactory : IHiddenObjectsRewardViewFactory
  {
    private readonly Game _game;
    private readonly IRemoteResourceLoader _remoteResourceLoader;
    private readonly IHiddenObjectsPathResolver _pathResolver;

    public HiddenObjectsRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader,
      IHiddenObjectsPathResolver pathResolver)
    {
      _game = game;
      _remoteResourceLoader = remoteResourceLoader;
      _pathResolver = pathResolver;
    }

    public IContentView CreateSymbolsView(int themeId, Size size)
    {
      return CreateView(_pathResolver.ResolveSymbolsViewPath(themeId), size);
    }

    public IContentView CreateHintsView(int themeId, Size size)
    {
      return CreateView(_pathResolver.ResolveHintsViewPath(themeId), size);
    }

    /// <summary>
    /// Each call builds a fresh node sized to the requested rectangle and pointed at the path, then
    /// wraps it in a RewardItemContentView for the caller.
    /// </summary>
    private IContentView CreateView(string path, Size size)
    {
      var iconNode = new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true);
      ((AbstractNode)iconNode).BoundingRect = new Rectangle(size);
      iconNode.Path = path;
      return new RewardItemContentView(iconNode);
    }
  }
}
