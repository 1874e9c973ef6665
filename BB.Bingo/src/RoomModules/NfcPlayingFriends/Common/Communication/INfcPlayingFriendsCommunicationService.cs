/*
 * Cancellable counterpart that returns online friend ids as a string array wrapped in an
 * OperationResult instead of a bare array.
 */
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common.Communication
{
    public interface INfcPlayingFriendsCommunicationService
    {
        Task<OperationResult<string[]>> GetOnlineFriendsIdsAsync(CancellationToken token);
    }
}
