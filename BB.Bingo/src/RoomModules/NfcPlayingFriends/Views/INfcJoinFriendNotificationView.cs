/*
 * Disposable content view for a friend-join notification: Setup takes a name, a UserAvatarModel
 * and an int frame id, SetDisplayTime takes a duration, and ShowAsync is cancellable.
 */
using BB.Assets;
using BB.Features.User.Avatar.Models;
using ContentSystem.Scenes;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.NfcPlayingFriends.Views
{
    public interface INfcJoinFriendNotificationView : IContentView, IDisposableOwner, IDisposable
    {
        void SetDisplayTime(TimeSpan duration);
        Task ShowAsync(CancellationToken token);
        void Setup(string name, UserAvatarModel avatar, int frameId);
    }
}
