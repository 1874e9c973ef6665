/*
 * A disposable map piece view. It has a fly duration in milliseconds, an async show, a reveal and
 * a fly action returned for the caller to run.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateMapPieceView : IContentView, IDisposableOwner {
        float FlyAnimationDurationMs { get; }
        Task ShowAsync();
        void Reveal();
        AbstractAction GetFlyAction();
    }
}
