/*
 * Holds internal count limits for collapsed icons, tabs, cards per page and pages.
 */
namespace BB.Features.FeaturedDocks
{
	internal static class Constants
	{
		public const int CollapsedTopIconsAmount = 2;

		public const int CollapsedIconsAmount = 4;

		public const int MaxTabsAmount = 5;

		public const int MaxCardsPerPage = 6;

		public const int MaxPages = 6;
	}
}
