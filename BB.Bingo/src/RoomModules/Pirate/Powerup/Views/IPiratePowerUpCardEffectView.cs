/*
 * A disposable power-up card effect with an async show.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.Powerup.Views {
    public interface IPiratePowerUpCardEffectView : IContentView, IDisposableOwner {
        Task ShowAsync();
    }
}
