/*
 * View contract that plays the boost flying corns animation as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameBoosterFlyingCornsView : IContentView, IDisposableOwner
    {
        Task ShowFlyCornsAnimationAsync();
    }
}
