/*
 * Server payload for one dock: its tabs and its collapsed dock contents.
 */
namespace BB.Features.FeaturedDocks.Dtos
{
	public class FeaturedDockDto
	{
		public TabDto[] tabs;
		public CollapsedDockDto collapsed_dock;
	}
}
