/*
 * Opens the switch popup for a SwitchTeamModel and returns a JoinTeamResult wrapped in an
 * IOperationResult. It is internal and takes no cancellation token.
 */
using BB.Controllers;
using BB.Features.Teams.CommonModules.Switch.Models;
using BB.Features.Teams.Common.Models;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Teams.CommonModules.Switch
{
	internal interface IOpenSwitchTeamPopupCommand
	{
		Task<IOperationResult<JoinTeamResult>> ExecuteAsync(SwitchTeamModel model, ControllerBase controller, IViewContext viewContext);
	}
}
