/*
 * Switches team through a given invitation id and returns the same JoinTeamResult in
 * IOperationResult shape as the popup command. It takes no cancellation token.
 */
using BB.Controllers;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.CommonModules.Switch
{
	internal interface ISwitchByInvitationCommand
	{
		Task<IOperationResult<JoinTeamResult>> ExecuteAsync(
			SwitchTeamModel model,
			string invitationId,
			ControllerBase controller,
			IViewContext viewContext);
	}
}
