/*
 * Asynchronously creates a chef's badge view from a chef id, wrapped in an OperationResult, with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Chef.External.RoomModule.BffBadge.Views;
using Core;

namespace BB.Features.Chef.External.RoomModule.BffBadge;

public interface IChefBffBadgeViewFactory
{
    Task<OperationResult<IChefBffBadgeView>> CreateAsync(int chefId, CancellationToken cancellationToken);
}
