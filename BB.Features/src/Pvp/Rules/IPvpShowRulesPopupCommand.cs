/*
 * Shows the rules popup in a view context and returns its result wrapped in an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.Pvp.Rules
{
    internal interface IPvpShowRulesPopupCommand
    {
        Task<IOperationResult<PvpRulesPopupResult>> ExecuteAsync(IViewContext viewContext, CancellationToken token);
    }
}
