/*
 * A disposable reward explosion effect with an async show.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateRewardExplosionView : IContentView, IDisposableOwner {
        Task ShowAsync();
    }
}
