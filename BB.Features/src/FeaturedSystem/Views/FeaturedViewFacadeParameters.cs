/*
 * Two fixed option sets for featured views, built through a private constructor so callers can
 * only pick one: FeaturedSystemView drops text-node preservation and CustomView keeps it.
 */
namespace BB.Features.FeaturedSystem.Views
{
    public class FeaturedViewFacadeParameters
    {
        public readonly bool PreserveTextNodes;

	    
        private FeaturedViewFacadeParameters(bool preserveTextNodes)
        {
            PreserveTextNodes = preserveTextNodes;
        }
	    
        public static readonly FeaturedViewFacadeParameters FeaturedSystemView = new FeaturedViewFacadeParameters(false);
	    
        public static readonly FeaturedViewFacadeParameters CustomView = new FeaturedViewFacadeParameters(true);
    }
}
