/*
 * Opens the team info popup for a team given by its id. ExecuteAsync preloads resources behind a
 * fade overlay, then GetViewTeamModelAsync fetches the team behind a second overlay. The fetched
 * model is handed both to a standard command processor and to the TeamInfoController, which is
 * added as a child of the calling controller. A false preload, a stopped controller or a cancelled
 * request ends the flow early with a result built with no value.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamInfo.Commands;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo
{
	internal class OpenTeamInfoPopupCommand : IOpenTeamInfoPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly ITeamsCommunicationService _teamsCommunicationService;
		private readonly ITeamInfoCommandProcessorFactory _teamInfoCommandProcessorFactory;

		public OpenTeamInfoPopupCommand(
			ICreateControllerCommand createControllerCommand,
			IPreloadResourcesCommand preloadResourcesCommand,
			IOverlayFactory overlayFactory,
			ITeamsCommunicationService teamsCommunicationService,
			ITeamInfoCommandProcessorFactory teamInfoCommandProcessorFactory)
		{
			_createControllerCommand = createControllerCommand;
			_preloadResourcesCommand = preloadResourcesCommand;
			_overlayFactory = overlayFactory;
			_teamsCommunicationService = teamsCommunicationService;
			_teamInfoCommandProcessorFactory = teamInfoCommandProcessorFactory;
		}

		public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync(
			ControllerBase controller,
			IViewContext viewContext,
			string teamId)
		{
			using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
			{
				var preloadResourcesResult = await _preloadResourcesCommand.ExecuteAsync(
					Checkpoints.Cp1,
					viewContext,
					controller.StopToken,
					mode: PreloadMode.AskForRetry);
				if (preloadResourcesResult == false)
					return new OperationResult<TeamNavigationModel>();
			}

			var viewTeamResult = await GetViewTeamModelAsync(teamId, viewContext, controller.StopToken);
			// The controller's own token is checked as well as the result, so a controller stopped
			// while the request was running never gets a child added.
			if (controller.StopToken.IsCancellationRequested || viewTeamResult.IsCancelled)
				return new OperationResult<TeamNavigationModel>();

			// Unlike the invite flow, the team's role is kept as the request returned it.
			var commandProcessor = _teamInfoCommandProcessorFactory.CreateTeamInfoCommandProcessor(viewTeamResult.Result);
			var parameters = new TeamInfoController.Parameters(viewTeamResult.Result, commandProcessor);
			return await _createControllerCommand.CreateAndAddControllerAsync<TeamInfoController, TeamInfoController.Parameters, TeamNavigationModel>(
				controller,
				parameters,
				null,
				null,
				viewContext,
				cancellationToken: controller.StopToken);
		}

		private async Task<IOperationResult<ViewTeamModel>> GetViewTeamModelAsync(
			string teamId,
			IViewContext viewContext,
			CancellationToken token)
		{
			IOperationResult<ViewTeamModel> viewTeamResult;
			// The overlay covers only the request and is gone before the result is examined.
			using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
			{
				viewTeamResult = await _teamsCommunicationService.ViewTeamAsync(teamId, viewContext, token);
			}

			if (token.IsCancellationRequested || viewTeamResult.IsCancelled)
				return new OperationResult<ViewTeamModel>();

			var viewTeamModel = viewTeamResult.Result;
			// A MembersCount of 0 gives a result with no model in place of the fetched one.
			if (viewTeamModel.ViewedTeam.MembersCount == 0)
				return new OperationResult<ViewTeamModel>();
			return new OperationResult<ViewTeamModel>(viewTeamModel);
		}
	}
}
