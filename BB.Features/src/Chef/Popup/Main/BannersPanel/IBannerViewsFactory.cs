/*
 * Creates each banner panel view asynchronously: special dish, panel, coming soon, leaderboard
 * preview, garden area and mission banners. Each result comes wrapped in an OperationResult, and
 * every method takes a stop token that can cancel creation.
 */
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Features.Chef.Popup.Common.LeaderBoard;
using BB.Features.Chef.Popup.Main.BannersPanel.Garden;
using BB.Features.Chef.Popup.Main.BannersPanel.LeaderBoard;
using BB.Features.Chef.Popup.Main.BannersPanel.Mission;
using BB.Features.Chef.Popup.Main.BannersPanel.SpecialDish;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IBannerViewsFactory
    {
        /// <summary>
        /// The stop token is passed on each call, so each view's creation can be cancelled on its
        /// own.
        /// </summary>
        Task<OperationResult<IChefSpecialDishBannerView>> CreateSpecialDishBannerViewAsync(CancellationToken stopToken);
        Task<OperationResult<IChefBannersPanelView>> CreateBannersPanelViewAsync(CancellationToken stopToken);
        Task<OperationResult<ISpecialDishComingSoonBannerView>> CreateComingSoonBannerViewAsync(CancellationToken stopToken);
        Task<OperationResult<ILeaderBoardPreviewBannerView>> CreateLeaderBoardPreviewBannerViewAsync(CancellationToken stopToken);
        Task<OperationResult<IChefGardenFeatureAreaView>> CreateChefGardenFeatureAreaViewAsync(CancellationToken stopToken);
        Task<OperationResult<IChefMissionBannerView>> CreateChefMissionBannerViewAsync(CancellationToken stopToken);
    }
}
