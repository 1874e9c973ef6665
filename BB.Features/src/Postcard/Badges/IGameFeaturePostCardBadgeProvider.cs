/*
 * Maps a game feature to a style UI badge, with a flag telling whether the provider is enabled.
 */
using BB.Features.Postcard.Communication;
using BB.Features.StyleUi.Common.Dto;

namespace BB.Features.Postcard.Badges
{
	internal interface IGameFeaturePostCardBadgeProvider
	{
		bool IsEnabled { get; }
		StyleUiDto GetBadge(GameFeatureDto gameFeature);
	}
}
