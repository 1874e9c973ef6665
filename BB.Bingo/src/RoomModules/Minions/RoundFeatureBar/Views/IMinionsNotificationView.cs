/*
 * Notification view that is shown and hidden through awaitable calls, so callers can wait for each
 * transition.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal interface IMinionsNotificationView : IContentView, IDisposableOwner
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
