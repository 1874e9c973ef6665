/*
 * A cannon that can shoot at a target node and turn toward one, with cancellation.
 */
using Monosyne.Scene.V3;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.MiniGame.Views {
    internal interface IPirateCannonComponent {

        Task ShootAsync(AbstractNode target, CancellationToken cancellationToken);

        /// <summary>
        /// The rotation duration is in milliseconds, and rotationRatio is passed as a float
        /// alongside it.
        /// </summary>
        Task DirectCannonToTargetAsync(
            AbstractNode target,
            int rotationDurationMs,
            float rotationRatio,
            CancellationToken cancellationToken
        );
    }
}
