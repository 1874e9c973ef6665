/*
 * Goalkeeper content view with idle, duck and indexed jump states. The duck and jump changes are
 * awaitable.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.MiniGame.Views
{
    internal interface IWomenSoccerGoalkeeperView : IContentView
    {
        void SetIdleState();
        Task SetJumpStateAsync(int jumpStateIndex);
        Task SetDuckStateAsync();
    }
}
