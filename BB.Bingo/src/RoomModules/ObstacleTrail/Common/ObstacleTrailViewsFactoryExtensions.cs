using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.ObstacleTrail.Common.Models;
using BB.Bingo.RoomModules.ObstacleTrail.MiniGame.Views;
using Core;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common
{
    /// <summary>
    /// Call forms of IObstacleTrailViewsFactory that the mini-game uses.
    /// </summary>
    internal static class ObstacleTrailViewsFactoryExtensions
    {
        /// <summary>
        /// CreateTierContentViewAsync with the start flag named showStart (the mini-game's form).
        /// </summary>
        public static Task<OperationResult<IObstacleTrailTierContentView>> CreateTierContentViewAsync(this IObstacleTrailViewsFactory factory,
            ObstacleTrailLevelModel levelModel, int currentObstacleNumber, int currentObstacleProgress, int completedObstacleCount,
            ObstacleTrailConfig config, bool showStart, CancellationToken token)
        {
            return factory.CreateTierContentViewAsync(levelModel, currentObstacleNumber, currentObstacleProgress, completedObstacleCount, config, showStartOfTier: showStart, token);
        }
    }
}
