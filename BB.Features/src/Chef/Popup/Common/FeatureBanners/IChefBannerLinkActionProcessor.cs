using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    /// <summary>
    /// Turns a banner's game link into a chef action when it is one; any other link goes to the game's link processor.
    /// </summary>
    internal interface IChefBannerLinkActionProcessor : ILinkActionProcessor
    {
    }
}
