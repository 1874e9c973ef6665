/*
 * Declares how a room event type's icon node is made: at once through a try form, or
 * asynchronously and cancellably with an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.CityEvents.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.CityEvents.Icons
{
    public interface ICityEventIconFactory
    {
        bool TryCreate(RoomEventTypes eventType, out ContainerNode icon);
        
        Task<OperationResult<ContainerNode>> CreateAsync(RoomEventTypes eventType, CancellationToken token);
    }
}
