using BB.Features.FeaturedSystem.Actions.Handler;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    /// <summary>
    /// A banner action handler that reports the leaderboard banner click before handling it.
    /// </summary>
    internal interface ILeaderBoardBannerActionHandlerDecorator : IComponentActionHandler
    {
    }
}
