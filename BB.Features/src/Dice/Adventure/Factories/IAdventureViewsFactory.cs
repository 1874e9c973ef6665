/*
 * Declares the internal factory for adventure views. Every method is async, takes a theme name and
 * a cancellation token, and returns its view wrapped in IOperationResult, so callers must check
 * for success before using the view. The goal view also needs an int goal id. The two dashboard
 * mission methods also need a mission view type, so one theme can yield differently shaped mission
 * views.
 */
using BB.Assets;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Factories
{
    internal interface IAdventureViewsFactory
    {
        Task<IOperationResult<IAdventureGoalView>> CreateGoalViewAsync(
            string themeName,
            int goalId,
            CancellationToken token);

        /// <summary>
        /// The increase and decrease icon methods return a plain IContentView, while both fly item
        /// methods return IAdventureUpdateProgressFlyItemView.
        /// </summary>
        Task<IOperationResult<IContentView>> CreateIncreaseAdventureProgressIconViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IContentView>> CreateDecreaseAdventureProgressIconViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IAdventureUpdateProgressFlyItemView>> CreateDecreaseAdventureProgressFlyItemViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IAdventureUpdateProgressFlyItemView>> CreateIncreaseAdventureProgressFlyItemViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IAdventureDashboardView>> CreateDashboardViewAsync(
            string themeName,
            CancellationToken token);

        Task<IOperationResult<IAdventureDashboardMissionView>> CreateDashboardMissionViewAsync(
            string themeName,
            AdventureDashboardMissionViewType missionViewType,
            CancellationToken token);

        Task<IOperationResult<IAdventureDashboardLastMissionView>> CreateDashboardLastMissionViewAsync(
            string themeName,
            AdventureDashboardMissionViewType missionViewType,
            CancellationToken token);

        Task<IOperationResult<IAdventureDashboardGoalIconView>> CreateDashboardGoalIconViewAsync(
            string themeName,
            CancellationToken token);
    }
}
