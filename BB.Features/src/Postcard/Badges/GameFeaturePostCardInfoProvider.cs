/*
 * Picks a postcard badge for a game feature by asking the enabled badge providers in array order.
 * It returns the first non-null badge.
 */
using System.Linq;
using BB.Features.Postcard.Communication;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Postcard.Badges
{
    internal class GameFeaturePostCardInfoProvider : IGameFeaturePostCardInfoProvider
    {
        private readonly IGameFeaturePostCardBadgeProvider[] _gameFeaturePostCardBadgeProviders;
        public GameFeaturePostCardInfoProvider(IGameFeaturePostCardBadgeProvider[] gameFeaturePostCardBadgeProviders)
        {
            _gameFeaturePostCardBadgeProviders = gameFeaturePostCardBadgeProviders;
        }

        public StyleUiDto GetBadge(GameFeatureDto gameFeature)
        {
            // A null feature gives null, as do no enabled providers or no provider returning a
            // badge.
            if (gameFeature == null)
            {
                return null;
            }

            // Where is lazy, so each provider's IsEnabled is read only when the loop reaches it,
            // and providers after the first hit are never asked.
            foreach (var gameFeaturePostCardBadgeProvider in _gameFeaturePostCardBadgeProviders.Where(x => x.IsEnabled))
            {
                StyleUiDto badge = gameFeaturePostCardBadgeProvider.GetBadge(gameFeature);
                if (badge != null)
                {
                    return badge;
                }
            }

            return null;
        }
    }
}
