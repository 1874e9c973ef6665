/*
 * Opens the team popup for a controller. It preloads the Teams resources under a fade overlay,
 * then, under a spinner overlay, fetches the caller's team info and game cycle. It then creates a
 * TeamPopupController through ICreateControllerCommand. A failed preload, a cancelled fetch or a
 * stop request returns an empty OperationResult, and a new team returns a JoinPopup navigation
 * model instead.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Models;
using Core;
using PackageAttributes;

namespace BB.Features.Teams.MainTeamScreen
{
	internal class OpenTeamPopupCommand : IOpenTeamPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IPreloadResourcesCommand _preloadResourcesCommand;
		private readonly IOverlayFactory          _overlayFactory;
		private readonly ITeamsCommunicationService _teamsCommunicationService;

		public OpenTeamPopupCommand(ICreateControllerCommand createControllerCommand, IPreloadResourcesCommand preloadResourcesCommand, IOverlayFactory overlayFactory, ITeamsCommunicationService teamsCommunicationService )
		{
			_createControllerCommand = createControllerCommand;
			_preloadResourcesCommand = preloadResourcesCommand;
			_overlayFactory          = overlayFactory;
			_teamsCommunicationService = teamsCommunicationService;
		}

		public async Task<IOperationResult<TeamNavigationModel>> ExecuteAsync( ControllerBase controller, bool withInviteFriendsPopup = false,
		                                                                       bool showTeamCreatedPopup = false)
		{
			var viewContext = controller.ViewContext;
			// The fade overlay is disposed when this block ends, so it is gone before the spinner
			// overlay is shown.
			using ( _overlayFactory.Show( viewContext, OverlaySettings.DefaultFadeOverlay ) )
			{
				// A false preload result ends here, before any team data is requested.
				if ( !await _preloadResourcesCommand.ExecuteAsync(
					    Checkpoints.Teams,
					    viewContext,
					    controller.StopToken ) )
					return new OperationResult<TeamNavigationModel>();
			}
			
			using ( _overlayFactory.Show( viewContext, OverlaySettings.SpinnerOverlay ) )
			{
				var result = await _teamsCommunicationService.GetMyTeamInfoAsync( controller.StopToken );
				// The StopToken is checked as well, so a stop requested after the call finished
				// still aborts.
				if ( result.IsCancelled || controller.StopToken.IsCancellationRequested )
					return new OperationResult<TeamNavigationModel>();

				// A new team gets the join popup, and the game cycle is never fetched.
				if ( result.Result.IsNewTeam )
				{
					return new OperationResult<TeamNavigationModel>( TeamNavigationModel.Create( TeamNavigationType.JoinPopup ) );
				}

				var gameCycleResult = await _teamsCommunicationService.GetGameCycleAsync( viewContext, controller.StopToken );
				if ( gameCycleResult.IsCancelled || controller.StopToken.IsCancellationRequested )
					return new OperationResult<TeamNavigationModel>();
				
				var parameters = new TeamPopupController.Parameters(
					gameCycleResult.Result,
					withInviteFriendsPopup, showTeamCreatedPopup );

				// This is awaited inside the using block, so the spinner stays up until controller
				// creation completes.
				return await _createControllerCommand.CreateAndAddControllerAsync<TeamPopupController, TeamPopupController.Parameters, TeamNavigationModel>(
					controller, parameters );
			}
		}
	}
}
