/*
 * Explosion effect view contract whose playback is an awaitable task.
 */
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    internal interface IThanksgivingMiniGameExplosion : IContentView, IDisposableOwner
    {
        Task PlayAsync();
    }
}
