using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    /// <summary>
    /// Handles the game links of the chef's banners.
    /// </summary>
    internal interface IChefBannerLinkActionHandler : IComponentActionHandler
    {
    }
}
