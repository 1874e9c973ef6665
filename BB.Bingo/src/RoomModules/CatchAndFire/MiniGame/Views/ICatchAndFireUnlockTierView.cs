/*
 * Declares the unlock tier view with awaitable show and hide.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal interface ICatchAndFireUnlockTierView : IContentView, IDisposableOwner
    {
        Task ShowAsync();
        Task HideAsync();
    }
}
