/*
 * Loads adventure-mode views as remote resources for a given theme. Each method asks a path
 * resolver for the theme's asset path and passes that path to the shared create-resource command.
 * Every call uses DownloadSettings.Default and forwards the caller's cancellation token. The
 * progress-icon methods take their paths from the board-rewards resolver and return the content
 * view result. Every other method uses the dice path resolver and converts the typed result to the
 * requested interface through AsInterfaceAsync. The class keeps no state beyond the three injected
 * collaborators.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Dice.Common;
using BB.Features.Dice.Adventure.Views;
using BB.Features.Dice.Adventure.Views.Dashboard;
using BB.Features.Dice.Communication.Models.GetData;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Dice.Adventure.Factories
{
	internal class AdventureViewsFactory : IAdventureViewsFactory
	{
		/// <summary>
		/// Turns a resolved asset path into a loaded view wrapped in an operation result.
		/// </summary>
		private readonly ICreateResourceCommand _createResourceCommand;
		/// <summary>
		/// Supplies paths for the fly items, dashboard, mission, goal-icon and goal views.
		/// </summary>
		private readonly IDicePathResolver _dicePathResolver;
		/// <summary>
		/// Supplies only the increase and decrease progress icon paths.
		/// </summary>
		private readonly IDiceBoardRewardsPathResolver _boardRewardsPathResolver;

		public AdventureViewsFactory( ICreateResourceCommand createResourceCommand, IDicePathResolver dicePathResolver,
			IDiceBoardRewardsPathResolver boardRewardsPathResolver )
		{
			_createResourceCommand = createResourceCommand;
			_dicePathResolver = dicePathResolver;
			_boardRewardsPathResolver = boardRewardsPathResolver;
		}

		/// <summary>
		/// Awaits the command, so the RemoteResourceContentView result is returned as the
		/// IContentView result type.
		/// </summary>
		public async Task<IOperationResult<IContentView>> CreateIncreaseAdventureProgressIconViewAsync(
			string themeName, CancellationToken token )
		{
			return await _createResourceCommand
				.ExecuteAsync<RemoteResourceContentView>(
					_boardRewardsPathResolver.ResolveIncreaseAdventureProgressViewPath(themeName),
					DownloadSettings.Default, token);
		}

		public async Task<IOperationResult<IContentView>> CreateDecreaseAdventureProgressIconViewAsync(
			string themeName, CancellationToken token )
		{
			return await _createResourceCommand
				.ExecuteAsync<RemoteResourceContentView>(
					_boardRewardsPathResolver.ResolveDecreaseAdventureProgressViewPath(themeName),
					DownloadSettings.Default, token);
		}

		/// <summary>
		/// Returns the command task directly without awaiting it. AsInterfaceAsync adapts the
		/// result type to the interface.
		/// </summary>
		public Task<IOperationResult<IAdventureUpdateProgressFlyItemView>> CreateDecreaseAdventureProgressFlyItemViewAsync(string themeName, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureUpdateProgressFlyItemView>(
					_dicePathResolver.ResolveDecreaseAdventureProgressFlyItemViewPath(themeName),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureUpdateProgressFlyItemView>();
		}

		public Task<IOperationResult<IAdventureUpdateProgressFlyItemView>> CreateIncreaseAdventureProgressFlyItemViewAsync(string themeName, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureUpdateProgressFlyItemView>(
					_dicePathResolver.ResolveIncreaseAdventureProgressFlyItemViewPath(themeName),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureUpdateProgressFlyItemView>();
		}

		public Task<IOperationResult<IAdventureDashboardView>> CreateDashboardViewAsync(string themeName, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureDashboardView>(
					_dicePathResolver.ResolveDashboardViewPath(themeName),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureDashboardView>();
		}

		/// <summary>
		/// missionViewType is passed to the resolver along with the theme to choose the mission
		/// layout asset.
		/// </summary>
		public Task<IOperationResult<IAdventureDashboardMissionView>> CreateDashboardMissionViewAsync(string themeName, AdventureDashboardMissionViewType missionViewType, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureDashboardMissionView>(
					_dicePathResolver.ResolveDashboardMissionViewPath(themeName, missionViewType),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureDashboardMissionView>();
		}

		/// <summary>
		/// Resolves the path with the same ResolveDashboardMissionViewPath call and the same
		/// arguments as CreateDashboardMissionViewAsync. Only the requested view type differs.
		/// </summary>
		public Task<IOperationResult<IAdventureDashboardLastMissionView>> CreateDashboardLastMissionViewAsync(string themeName, AdventureDashboardMissionViewType missionViewType, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureDashboardLastMissionView>(
					_dicePathResolver.ResolveDashboardMissionViewPath(themeName, missionViewType),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureDashboardLastMissionView>();
		}

		public Task<IOperationResult<IAdventureDashboardGoalIconView>> CreateDashboardGoalIconViewAsync(string themeName, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureDashboardGoalIconView>(
					_dicePathResolver.ResolveDashboardGoalIconViewPath(themeName),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureDashboardGoalIconView>();
		}

		/// <summary>
		/// goalId is part of the resolved path, so each goal has its own asset within a theme.
		/// </summary>
		public Task<IOperationResult<IAdventureGoalView>> CreateGoalViewAsync(string themeName, int goalId, CancellationToken token)
		{
			return _createResourceCommand
				.ExecuteAsync<IAdventureGoalView>(_dicePathResolver.ResolveGoalViewPath(themeName, goalId),
					DownloadSettings.Default, token)
				.AsInterfaceAsync<IAdventureGoalView>();
		}
	}
}
