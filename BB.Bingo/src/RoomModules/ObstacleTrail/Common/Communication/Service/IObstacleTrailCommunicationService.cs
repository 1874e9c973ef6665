/*
 * Two cancellable obstacle trail communication calls: one reports a tutorial popup impression, the
 * other updates a completed-obstacle tooltip state for a given obstacle id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.Common.Communication.Service
{
    internal interface IObstacleTrailCommunicationService
    {
        Task SendMiniGameTutorialPopupImpressionAsync(CancellationToken token);
        Task UpdateCompletedObstacleTooltipStateAsync(string obstacleId, CancellationToken token);
    }
}
