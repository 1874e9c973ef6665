/*
 * Declares path lookups: the panel button and tab views take a skin name, while the three card
 * template sizes take none.
 */
namespace BB.Features.FeaturedDocks.Infrastructure
{
	public interface IFeaturedDocksPathResolver
	{
		string ResolvePanelButtonViewPath(string skinName);

		string ResolvePanelTabViewPath(string skinName);
		
		string ResolveCardTemplateSmallViewPath();
		
		string ResolveCardTemplateMediumViewPath();
		
		string ResolveCardTemplateLargeViewPath();
	}
}
