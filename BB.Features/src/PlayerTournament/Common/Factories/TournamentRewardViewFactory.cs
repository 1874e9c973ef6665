/*
 * Creates tournament reward views: the scene path comes from the path resolver for the given theme
 * and inflow type, and an optional size overrides the view's own size.
 */
namespace BB.Features.PlayerTournament.Common.Factories
{
    using Monosyne;
    using BB.Assets.Download;
    using BB.Features.PlayerTournament.Common.ResourcePathResolver;
    using BB.Features.PlayerTournament.Views;

    internal class TournamentRewardViewFactory : ITournamentRewardViewFactory
    {
        private readonly Game _game;
        private readonly IRemoteResourceLoader _remoteResourceLoader;
        private readonly ITournamentResourcePathResolver _pathResolver;

        public TournamentRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader, ITournamentResourcePathResolver pathResolver)
        {
            _game = game;
            _remoteResourceLoader = remoteResourceLoader;
            _pathResolver = pathResolver;
        }

        /// <summary>
        /// A null size leaves the view's default size in place; an inflow type that the resolver
        /// does not handle throws ArgumentOutOfRangeException before the view is returned.
        /// </summary>
        public ITournamentRewardView Create(int themeId, TournamentInflowType inflow, Size? size = null, bool shouldCenterize = false)
        {
            var rewardItem = new TournamentRewardView(_game, _remoteResourceLoader, shouldCenterize)
            {
                RewardPath = _pathResolver.ResolveTournamentItemViewPath(themeId, inflow)
            };

            if (size != null)
            {
                rewardItem.Size = size.Value;
            }

            return rewardItem;
        }
    }
}
