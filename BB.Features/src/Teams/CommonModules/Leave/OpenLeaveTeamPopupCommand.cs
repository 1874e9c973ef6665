/*
 * Loads the leave-team popup, fills in the team name, shows it, and leaves the team only after the
 * user confirms. Confirmation turns the background sound off, then awaits the leave request and
 * returns its result. A cancelled load, a cancelled token or any close other than confirmation
 * returns Cancelled, and no leave request is sent.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.Common.Communication;
using BB.Features.Teams.Common.Events;
using BB.Features.Teams.TeamInfo;
using Core;
using Monosyne;

namespace BB.Features.Teams.CommonModules.Leave
{
	public class OpenLeaveTeamPopupCommand : IOpenLeaveTeamPopupCommand
	{
		private readonly IShowPopupCommand                _showPopupCommand;
		private readonly ITeamsEventDispatcher            _eventDispatcher;
		private readonly ITeamInfoPathResolver            _teamInfoPathResolver;
		private readonly ITeamsCommunicationService       _teamsCommunicationService;

		public OpenLeaveTeamPopupCommand(IShowPopupCommand showPopupCommand,
		                                 ITeamsEventDispatcher eventDispatcher,
		                                 ITeamInfoPathResolver teamInfoPathResolver,
		                                 ITeamsCommunicationService teamsCommunicationService)
		{
			_showPopupCommand = showPopupCommand;
			_eventDispatcher = eventDispatcher;
			_teamInfoPathResolver = teamInfoPathResolver;
			_teamsCommunicationService = teamsCommunicationService;
		}
		public async Task<IOperationResult> ExecuteAsync(string teamName, IViewContext viewContext, CancellationToken token)
		{
			var popupContent = await _showPopupCommand.CreatePopupAsync<ILeaveTeamPopup, Unit>(_teamInfoPathResolver.GetLeaveTeamPopupPath(), viewContext, token);
			// Cancelled loading returns before anything is shown.
			if (popupContent.IsCancelled)
			{
				return OperationResult.Cancelled;
			}

			var popup = popupContent.Result;
			popup.SetText(teamName);
			
			var showResult = await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);
			// Both checks must pass: a cancel-button close or a cancelled token skips the leave
			// request.
			if (!token.IsCancellationRequested && showResult.IsCompleted)
			{
				// The sound-state event is dispatched before the leave request starts, and
				// whatever that request returns.
				_eventDispatcher.DispatchBackgroundSoundStateChanged(false);
				return await _teamsCommunicationService.LeaveTeamAsync(viewContext, token);
			}

			return OperationResult.Cancelled;
		}
	}
}
