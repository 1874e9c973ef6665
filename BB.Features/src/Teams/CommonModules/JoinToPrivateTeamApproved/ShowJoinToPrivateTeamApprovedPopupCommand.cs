/*
 * Wraps a team name and avatar id into controller parameters and starts the approved-popup
 * controller as a child of the given controller through the create-controller command. The view
 * context and token are passed straight through, and the command's task is returned unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved;
using BB.Features.Teams.Common;
using BB.Features.Teams.Common.Analytics;
using BB.Features.Teams.TeamInfo;
using BB.MonosyneExt;
using JetBrains.Annotations;
using Monosyne;

namespace BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved
{
	internal class ShowJoinToPrivateTeamApprovedPopupCommand : IShowJoinToPrivateTeamApprovedPopupCommand
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public ShowJoinToPrivateTeamApprovedPopupCommand(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public Task ExecuteAsync([NotNull] ControllerBase controller, [NotNull] string teamName, [NotNull] string teamAvatarId, [NotNull] IViewContext viewContext, CancellationToken token)
		{
			var parameters = new JoinToPrivateTeamApprovedController.Parameters(teamName, teamAvatarId);
			// The type arguments fix the controller, its parameter type and a Unit result; the
			// other optional arguments are passed as null.
			return _createControllerCommand.CreateAndAddControllerAsync<JoinToPrivateTeamApprovedController, JoinToPrivateTeamApprovedController.Parameters, Unit>(controller, parameters, null, null, viewContext, null, null, token);
		}
	}
}
