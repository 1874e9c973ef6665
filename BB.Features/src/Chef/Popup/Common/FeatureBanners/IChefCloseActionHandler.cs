using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    /// <summary>
    /// Closes the chef with a redirect to the banner's action.
    /// </summary>
    internal interface IChefCloseActionHandler : IComponentActionHandler
    {
    }
}
