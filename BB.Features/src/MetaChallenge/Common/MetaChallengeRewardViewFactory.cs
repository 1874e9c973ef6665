/*
 * Builds reward icon views for a meta challenge. It resolves the icon's asset path from the
 * challenge id and gives that path, with the requested size, to a new view that uses the shared
 * game and remote resource loader.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Features.MetaChallenge.Common.Views;
using Monosyne;
namespace BB.Features.MetaChallenge.Common
{
    public class MetaChallengeRewardViewFactory : IMetaChallengeRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly IMetaChallengeResourcesPathResolver _metaChallengeResourcesPathResolver;

        public MetaChallengeRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader, IMetaChallengeResourcesPathResolver metaChallengeResourcesPathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _metaChallengeResourcesPathResolver = metaChallengeResourcesPathResolver;
        }

        /// <summary>
        /// Each call creates a fresh view and does not cache it, so the caller owns the returned
        /// view and its lifetime.
        /// </summary>
        public IContentView Create(int metaChallengeId, Size size)
        {
            var path = _metaChallengeResourcesPathResolver.GetRewardIconPath(metaChallengeId);
            var view = new MetaChallengeRewardView(_game, _remoteResourceLoader);
            // SetData must follow construction, because the view only learns which icon to show
            // and at what size from this call.
            view.SetData(path, size);
            return view;
        }
    }
}
