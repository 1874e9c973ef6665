/*
 * Immutable badge entry for the top of a featured dock: a badge type, a count, and an extra item
 * type that defaults to 0.
 */
using static BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.Models.Rewards
{
	public class FeaturedDockTopItem
	{
		public readonly BadgeType Type;
		public readonly int Count;
		public readonly int AdditionalItemType;
		
		public FeaturedDockTopItem(BadgeType type, int count, int additionalItemType = 0)
		{
			Type = type;
			Count = count;
			AdditionalItemType = additionalItemType;
		}
	}
}
