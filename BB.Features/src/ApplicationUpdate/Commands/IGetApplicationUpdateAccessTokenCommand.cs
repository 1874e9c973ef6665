/*
 * Gets an application update access token within a view context, with cancellation, wrapped in an
 * IOperationResult so success or failure is reported.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;

namespace BB.Features.ApplicationUpdate.Commands
{
    public interface IGetApplicationUpdateAccessTokenCommand
    {
        Task<IOperationResult<string>> GetTokenAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
