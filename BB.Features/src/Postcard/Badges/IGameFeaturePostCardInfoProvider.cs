/*
 * Maps a game feature to a style UI badge; unlike the badge provider, it has no enabled flag.
 */
using BB.Features.Postcard.Communication;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Postcard.Badges
{
	internal interface IGameFeaturePostCardInfoProvider
	{
		StyleUiDto GetBadge(GameFeatureDto gameFeature);
	}
}
