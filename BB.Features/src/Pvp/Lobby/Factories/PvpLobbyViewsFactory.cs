/*
 * Creates the PvP lobby's views by loading each resource from a path that the path resolver builds
 * from the current event's theme name. The lobby view and the three reward popups go through
 * ViewFactoryFlow, which pairs the resource creation with a setup task that receives the created
 * view. For the lobby that task is lobby setup, and for the popups it fills the view's rewards
 * component with the given rewards. The flying ticket and refund stars views come straight from
 * the resource command with no setup step. Every method except LoadConfigAsync reads
 * _context.Event, so an event must already be in the context when they are called.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Lobby.Views;
using BB.Features.ResourceConfig;
using BB.Features.Resources.Remote.Models;
using BB.Features.Resources;
using BB.Features.Rewards.Command;
using BB.Utils;
using Core;
using System.Collections.Generic;

namespace BB.Features.Pvp.Lobby.Factories
{
	internal class PvpLobbyViewsFactory : IPvpLobbyViewsFactory
	{
		/// <summary>
		/// The context supplies the current event, whose theme name selects every view path; only
		/// the config path takes its theme from a parameter instead.
		/// </summary>
		private readonly IPvpDataContext _context;
		private readonly IPvpPathResolver _pathResolver;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly IPvpSetupLobbyViewCommand _setupLobbyViewCommand;

		public PvpLobbyViewsFactory(
			IPvpDataContext context,
			IPvpPathResolver pathResolver,
			ICreateResourceCommand createResourceCommand,
			ISetupRewardsComponentCommand setupRewardsComponentCommand,
			IResourceConfigLoader resourceConfigLoader,
			IPvpSetupLobbyViewCommand setupLobbyViewCommand)
		{
			_context = context;
			_pathResolver = pathResolver;
			_createResourceCommand = createResourceCommand;
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
			_resourceConfigLoader = resourceConfigLoader;
			_setupLobbyViewCommand = setupLobbyViewCommand;
		}

		public Task<IOperationResult<IPvpLobbyView>> CreateLobbyViewAsync(CancellationToken token)
		{
			// Path resolution sits inside the creator lambda, so the theme is read when the flow
			// invokes it rather than here. The setup step receives the created view, with
			// recompleteEventFlow set to false.
			return new ViewFactoryFlow<IPvpLobbyView>(
				() => _createResourceCommand.ExecuteAsync<IPvpLobbyView>(_pathResolver.ResolveLobbyViewPath(_context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpLobbyView>(),
				token,
				"Create lobby view")
			.WithTask(view => _setupLobbyViewCommand.ExecuteAsync(_context.Event, view, recompleteEventFlow: false, token))
			.RunAsync();
		}

		public Task<IOperationResult<IPvpMilestoneRewardsPopupView>> CreateMilestoneRewardsPopupViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token)
		{
			// After the view is created, the rewards list is passed unchanged to the popup's
			// rewards component. The event complete and refund popups below repeat this pattern.
			return new ViewFactoryFlow<IPvpMilestoneRewardsPopupView>(
				() => _createResourceCommand.ExecuteAsync<IPvpMilestoneRewardsPopupView>(_pathResolver.ResolveMilestoneRewardsPopupViewPath(_context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpMilestoneRewardsPopupView>(),
				token,
				"Create milestone rewards popup view")
			.WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, rewards, token))
			.RunAsync();
		}

		public Task<IOperationResult<IPvpEventCompletePopupView>> CreateEventCompletePopupViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token)
		{
			return new ViewFactoryFlow<IPvpEventCompletePopupView>(
				() => _createResourceCommand.ExecuteAsync<IPvpEventCompletePopupView>(_pathResolver.ResolveEventCompletePopupViewPath(_context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpEventCompletePopupView>(),
				token,
				"Create event complete popup view")
			.WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, rewards, token))
			.RunAsync();
		}

		public Task<IOperationResult<IPvpRefundPopupView>> CreateRewardsRefundPopupViewAsync(IReadOnlyList<RewardModel> rewards, CancellationToken token)
		{
			return new ViewFactoryFlow<IPvpRefundPopupView>(
				() => _createResourceCommand.ExecuteAsync<IPvpRefundPopupView>(_pathResolver.ResolveRefundPopupViewPath(_context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpRefundPopupView>(),
				token,
				"Create refund popup view")
			.WithTask(view => _setupRewardsComponentCommand.ExecuteAsync(view.RewardsComponent, rewards, token))
			.RunAsync();
		}

		public Task<IOperationResult<IPvpFlyingTicketView>> CreateFlyingTicketViewAsync(int index, CancellationToken token)
		{
			// The index goes to the path resolver along with the theme, so each index can map to
			// its own resource. No setup step runs, which leaves the caller to configure the view.
			return _createResourceCommand.ExecuteAsync<IPvpFlyingTicketView>(_pathResolver.ResolveFlyingTicketsViewPath(index, _context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpFlyingTicketView>();
		}

		public Task<IOperationResult<IPvpTicketRefundStarsView>> CreateTicketRefundStarsViewAsync(CancellationToken token)
		{
			return _createResourceCommand.ExecuteAsync<IPvpTicketRefundStarsView>(_pathResolver.ResolveTicketRefundStarsViewPath(_context.Event.ThemeName), DownloadSettings.Default, token).AsInterfaceAsync<IPvpTicketRefundStarsView>();
		}

		/// <summary>
		/// Unlike the view methods, this takes the theme from the caller rather than the context,
		/// and it passes PvpLobbyUiConfig.Default to the config loader as the fallback value.
		/// </summary>
		public Task<PvpLobbyUiConfig> LoadConfigAsync(string themeName, CancellationToken token)
		{
			var path = _pathResolver.ResolveLobbyConfigPath(themeName);
			return _resourceConfigLoader.GetConfigOrDefaultAsync(path, PvpLobbyUiConfig.Default, token);
		}
	}
}
