/*
 * Declares internal conversion of tab DTOs into Tab models and of badge type strings into
 * CardInfo.BadgeType.
 */
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.FeaturedDocks.Converters
{
	internal interface IFeaturedDocksConverter
	{
		Tab ConvertToTab(TabDto dto);

		CardInfo.BadgeType ConvertToBadgeType(string badgeType);
	}
}
