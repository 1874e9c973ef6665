/*
 * A disposable feature bar. It exposes a barrel target node, takes the active tier, sets progress
 * at once from a value and size, animates progress and plays a completion animation.
 */
using BB.Assets;
using BB.Bingo.RoomModules.Pirate.Common.Models;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.FeatureBar.Views {
    public interface IPirateFeatureBarView : IContentView, IDisposableOwner {
        AbstractNode BarrelTarget { get; }

        void SetTierProgress(int activeTier);

        void SetProgressStatic(int value, int size);

        /// <summary>
        /// Takes both the delta and the resulting bar value, plus the barrel type, so regular,
        /// super and fake barrels can be animated differently.
        /// </summary>
        Task SetProgressAnimatedAsync(
            int deltaValue,
            int progressBarNewValue,
            PirateBarrelType barrelType,
            CancellationToken cancellationToken
        );

        Task PlayCompleteAnimationAsync();
    }
}
