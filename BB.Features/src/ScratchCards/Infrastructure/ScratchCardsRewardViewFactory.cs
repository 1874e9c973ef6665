/*
 * Creates reward icon views for a scratch-card theme. It resolves the theme's icon path through
 * the injected resolver and passes that path, with the game, the remote loader and the requested
 * size, to a new ScratchCardsRewardView on each call.
 */
using BB.Features.Rewards;
using BB.Assets.Download;
using Monosyne;
using BB.Assets;
using BB.Features.ScratchCards.Views;

namespace BB.Features.ScratchCards.Infrastructure {
	internal class ScratchCardsRewardViewFactory : IScratchCardsRewardViewFactory {
		private readonly Game _game;
		private readonly IRemoteResourceLoader _remoteResourceLoader;
		private readonly IScratchCardsPathsResolver _pathResolver;

		public ScratchCardsRewardViewFactory(Game game, IRemoteResourceLoader remoteResourceLoader, IScratchCardsPathsResolver pathResolver) {
			_game = game;
			_remoteResourceLoader = remoteResourceLoader;
			_pathResolver = pathResolver;
		}

		public IContentView Create(ScratchCardsOptions options, Size size) {
			// Only ThemeId is read from options, and the path always ends in
			// reward_icon/normal.object for that theme.
			var path = _pathResolver.GetRewardIconPath(options.ThemeId);

			return new ScratchCardsRewardView(_game, _remoteResourceLoader, path, size);
		}
	}
}
