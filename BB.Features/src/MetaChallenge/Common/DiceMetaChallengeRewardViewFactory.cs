/*
 * Builds reward icon views for dice meta challenges. The plain reward icon is handed off to the
 * injected meta challenge reward view factory. The progress points icon is built here as a
 * MetaChallengeRewardView that loads a per-challenge object through the remote resource loader.
 */
using Monosyne;
using BB.Assets;
using BB.Assets.Download;
using BB.Features.MetaChallenge.Common.Views;

namespace BB.Features.MetaChallenge.Common
{
	internal class DiceMetaChallengeRewardViewFactory : IDiceMetaChallengeRewardViewFactory
	{
		private readonly IMetaChallengeRewardViewFactory _metaChallengeRewardViewFactory;
		private readonly Game _game;
		private readonly IRemoteResourceLoader _remoteResourceLoader;

		public DiceMetaChallengeRewardViewFactory(IMetaChallengeRewardViewFactory metaChallengeRewardViewFactory,
			Game game, IRemoteResourceLoader remoteResourceLoader)
		{
			_metaChallengeRewardViewFactory = metaChallengeRewardViewFactory;
			_game = game;
			_remoteResourceLoader = remoteResourceLoader;
		}

		public IContentView CreateDiceMetaRewardIcon(int metaChallengeId, Size size)
		{
			var view = _metaChallengeRewardViewFactory.Create(metaChallengeId, size);

			return view;
		}

		public IContentView CreateDiceMetaProgressPointsRewardIcon(int metaChallengeId, Size size)
		{
			// For metaChallengeId 7 this gives
			// "dynamic/features/meta_challenge/7/main/reward_icon/reward_bell.object".
			var resourcePath = $"dynamic/features/meta_challenge/{metaChallengeId}/main/reward_icon/reward_bell.object";

			var view = new MetaChallengeRewardView(_game, _remoteResourceLoader);

			// The view only gets its resource path and size here, after construction.
			view.SetData(resourcePath, size);

			return view;
		}
	}
}
