/*
 * A per-card barrel progress view. It is set up with a mod index and a capacity, can fill its
 * progress at once from a power-up, and animates progress by a delta. It runs a transition, a fly
 * preparation and a flight, each with a super variant. FlyingNode exposes a node, and three float
 * properties give millisecond timings for ordinary and super transitions and for super barrel
 * preparation.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.FeatureBar.Views {
    public interface IPirateBarrelCardProgressView : IContentView, IDisposableOwner {
        AbstractNode FlyingNode { get; }
        float TransitionOrdinalMs { get; }
        float TransitionSuperMs { get; }
        float SuperBarrelPreparationDeltaMs { get; }

        void SetMod(int index);

        void SetBarrelCapacity(int maxValue);

        void FillProgressWithPowerUp();

        /// <summary>
        /// Progress grows by deltaValue rather than being set to an absolute value.
        /// </summary>
        Task IncreaseProgressAnimatedAsync(int deltaValue, CancellationToken cancellationToken);
        Task UpdateStateAsync(CancellationToken cancellationToken);

        Task RunTransitionAsync(bool isSuper, CancellationToken cancellationToken);

        /// <summary>
        /// Flight is split into a preparation step and a move between two vectors at effectAngle.
        /// Both steps take the super flag.
        /// </summary>
        Task PrepareToFlyAsync(bool isSuper, CancellationToken cancellationToken);
        Task FlyToAsync(Vector2D from, Vector2D to, float effectAngle, bool isSuper, CancellationToken cancellationToken);
    }
}
