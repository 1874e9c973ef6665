/*
 * Creates the friend-join notification view through a cancellable call that returns the view
 * inside an OperationResult, so creation can report failure.
 */
using BB.Bingo.RoomModules.NfcPlayingFriends.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Common
{
    public interface INfcPlayingFriendsViewsFactory
    {
        Task<OperationResult<INfcJoinFriendNotificationView>> CreateFriendJoinNotificationViewAsync(CancellationToken token);
    }
}
