/*
 * Game link handler for Chef banners that only hands the Chef-specific link action processor to
 * its base class.
 */
using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class ChefBannerLinkActionHandler : GameLinkActionHandler, IChefBannerLinkActionHandler
    {
        public ChefBannerLinkActionHandler(IChefBannerLinkActionProcessor linkActionProcessor) : base(linkActionProcessor)
        {
            
        }
    }
}
