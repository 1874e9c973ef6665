/*
 * Command that shows the approval popup for a team name and avatar id, within a controller and
 * view context, and can be cancelled by token.
 */
using BB.Controllers;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.CommonModules.JoinToPrivateTeamApproved
{
	public interface IShowJoinToPrivateTeamApprovedPopupCommand
	{
		Task ExecuteAsync(ControllerBase controller, string teamName, string teamAvatarId, IViewContext viewContext, CancellationToken token);
	}
}
