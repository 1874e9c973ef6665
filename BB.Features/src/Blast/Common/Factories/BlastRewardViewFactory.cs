/*
 * Creates reward item views for a Blast theme. It resolves a theme-specific path, assigns it to a
 * remote resource node sized to the requested area, and wraps that node in a
 * RewardItemContentView.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.Resources.Remote;
using BB.Features.Rewards;
using BB.Features.Rewards.Views;
using Monosyne;

namespace BB.Features.Blast.Common.Factories
{
  internal class BlastRewardViewFactory : IBlastRewardViewFactory
  {
    private readonly Game _game;
    private readonly IRemoteResourceLoader _remoteResourceLoader;
    private readonly IBlastPathResolver _pathResolver;

    public BlastRewardViewFactory(Game game,
      IRemoteResourceLoader remoteResourceLoader,
      IBlastPathResolver pathResolver)
    {
      _game = game;
      _remoteResourceLoader = remoteResourceLoader;
      _pathResolver = pathResolver;
    }

    public IContentView Create(BlastOptions options, Size size)
    {
      // The numeric theme id is converted to its decimal text to fill the theme segment of the
      // item path.
      return CreateView(_pathResolver.ResolveItemViewPath(options.ThemeId.ToString()), size);
    }

    public IContentView CreateDaub(BlastOptions options, Size size)
    {
      return CreateView(_pathResolver.ResolveDaubItemViewPath(options.ThemeId.ToString()), size);
    }

    private IContentView CreateView(string path, Size size)
    {
      // Each call builds a new node, so every returned view is independent of earlier ones.
      RemoteResourceNode<RemoteResourceContentView> resourcesNode =
        new RemoteResourceNode<RemoteResourceContentView>(_game, _remoteResourceLoader, true);
      
      resourcesNode.BoundingRect = new Rectangle(size);
      resourcesNode.Path = path;
      return new RewardItemContentView(resourcesNode);
    }
  }
}
