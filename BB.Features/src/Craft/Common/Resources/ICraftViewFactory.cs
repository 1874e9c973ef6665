/*
 * Creates the craft mini-game's views asynchronously, each wrapped in an operation result. It also
 * serves as the progress pass milestone and popup view factory. The popup and round progress views
 * are built from a CraftRoundModel and a view context, and the credits fly view from a token
 * alone.
 */
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.MiniGame.Popups.Views;
using BB.Features.Craft.MiniGame.Views;
using BB.Features.Models.Rewards;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Factories;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Craft.Common.Resources
{
    internal interface ICraftViewFactory :
        IProgressPassMilestoneViewFactory,
        IProgressPassPopupViewFactory
    {
        Task<IOperationResult<ICraftMiniGamePopupView>> CreateMiniGamePopupViewAsync(CraftRoundModel roundModel, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<ICraftRoundProgressView>> CreateRoundProgressViewAsync(CraftRoundModel roundModel, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<ICraftFlyRewardsView>> CreateFlyCreditsViewAsync(CancellationToken token);
        /// <summary>
        /// The market currency fly view is built for one reward, unlike the credits fly view, which
        /// takes no reward.
        /// </summary>
        Task<IOperationResult<ICraftFlyMarketCurrencyView>> CreateFlyMarketCurrencyViewAsync(RewardModel reward, CancellationToken token);
        /// <summary>
        /// The round number and the isLastRound flag are the same pair that
        /// ICraftRoundCompletePopupView.Setup accepts.
        /// </summary>
        Task<IOperationResult<ICraftRoundCompletePopupView>> CreateRoundCompletePopupViewAsync(int roundNumber, bool isLastRound, IViewContext viewContext, CancellationToken token);
        Task<IOperationResult<ICraftLevelCompletePopupView>> CreateLevelCompletePopupViewAsync(IViewContext viewContext, CancellationToken token);
    }
}
