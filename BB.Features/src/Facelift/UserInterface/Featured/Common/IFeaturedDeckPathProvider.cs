/*
 * Declares parameterless path lookups for the featured deck popup, tab, three card template sizes
 * and page indicator.
 */
namespace BB.Features.Facelift.UserInterface.Featured.Common
{
	public interface IFeaturedDeckPathProvider
	{
		string GetPopupPath();

		string GetTabPath();

		string GetSmallCardTemplatePath();

		string GetMediumCardTemplatePath();

		string GetLargeCardTemplatePath();

		string GetPageIndicatorPath();
	}
}
