/*
 * Gets room connection settings for a join source and a join user id, and connects to a room. Both
 * calls need a view context and a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Slots.Common.Networking.Services
{
    public interface ISlotRoomConnectionService
    {
        Task<RoomConnectionSettingsResult> GetRoomConnectionSettingsAsync(
            string joinSource, string joinUserId, IViewContext viewContext, CancellationToken cancellationToken);

        Task<RoomConnectionResult> ConnectAsync(IViewContext viewContext, CancellationToken cancellationToken);
    }
}
