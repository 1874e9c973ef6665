/*
 * Declares the command that shows the team rules popup, with an optional token, and the resolver
 * of that popup's view path.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Teams.MainTeamScreen.Rules
{
	public interface IShowTeamRulesPopupCommand
	{
		Task<Core.IOperationResult> ExecuteAsync(IViewContext viewContext, CancellationToken token = default);
	}
	
	public interface ITeamRulesPathResolver
	{
		string ResolveTeamRulesViewPath();
	}
}
