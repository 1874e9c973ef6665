/*
 * Declares two parameterless reports: an elite bookmark click, and a locked one.
 */
namespace BB.Features.FeaturedDocks.Analytics
{
	public interface IFeaturedDocksAnalytics
	{
		void ReportEliteBookmarkClick();

		void ReportEliteBookmarkLockedClick();
	}
}
