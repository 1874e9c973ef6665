/*
 * Opens the leave popup for a named team and reports the outcome as an IOperationResult. It can be
 * cancelled by token.
 */
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Teams.CommonModules.Leave
{
	public interface IOpenLeaveTeamPopupCommand
	{
		Task<IOperationResult> ExecuteAsync(string teamName, IViewContext viewContext, CancellationToken token);
	}
}
