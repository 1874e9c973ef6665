/*
 * Opens the team info popup for a team reached through an invitation. ExecuteAsync first preloads
 * resources behind a fade overlay, then GetViewTeamModelAsync fetches the team behind a second
 * overlay, and only after both does it build an invite-specific command processor and add a
 * TeamInfoController as a child of the calling controller. Each early exit returns a result built
 * with no value. The controller's StopToken is passed to every step, so stopping the caller ends
 * the chain.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.RequestsCenter.Models;
using BB.Features.Teams.TeamInfo.Commands;
using Core;
using Ioc;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamInfo
{
	internal class OpenTeamInfoByInvitePopupCommand : IOpenTeamInfoByInvitePopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly ITeamsCommunicationService _teamsCommunicationService;
		private readonly ITeamInfoCommandProcessorFactory _teamInfoCommandProcessorFactory;

		public OpenTeamInfoByInvitePopupCommand(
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
			TeamInvitationTemplateModel invitationModel)
		{
			// The overlay is disposed when this block ends, including on the early return, so it
			// never outlives the preload; a separate overlay is shown later for the team request.
			using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
			{
				var preloadResourcesResult = await _preloadResourcesCommand.ExecuteAsync(
					Checkpoints.Cp1,
					viewContext,
					controller.StopToken,
					mode: PreloadMode.AskForRetry);
				// A false preload result ends the flow before any team request is sent.
				if (preloadResourcesResult == false)
					return new OperationResult<TeamNavigationModel>();
			}

			var viewTeamResult = await GetViewTeamModelAsync(invitationModel.Team.Id, viewContext, controller.StopToken);
			// Both the controller's stop and a cancelled request end here, as does the empty
			// (not completed) result for a team with no members.
			if (controller.StopToken.IsCancellationRequested || viewTeamResult.IsCancelled)
				return new OperationResult<TeamNavigationModel>();

			// The role from the invitation replaces the role in the fetched team. It is set before
			// the processor and controller are built, so both of them see it.
			viewTeamResult.Result.ViewedTeam.Role = invitationModel.Team.Role;
			var commandProcessor = _teamInfoCommandProcessorFactory.CreateTeamInfoByInviteCommandProcessor(
				viewTeamResult.Result,
				invitationModel);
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
			using (_overlayFactory.Show(viewContext, OverlaySettings.DefaultFadeOverlay))
			{
				viewTeamResult = await _teamsCommunicationService.ViewTeamAsync(teamId, viewContext, token);
			}

			if (token.IsCancellationRequested || viewTeamResult.IsCancelled)
				return new OperationResult<ViewTeamModel>();

			var viewTeamModel = viewTeamResult.Result;
			// A team whose MembersCount is 0 is handled like a failed request: the caller gets a
			// result with no model in place of the fetched one.
			if (viewTeamModel.ViewedTeam.MembersCount == 0)
				return new OperationResult<ViewTeamModel>();
			return new OperationResult<ViewTeamModel>(viewTeamModel);
		}
	}
}
