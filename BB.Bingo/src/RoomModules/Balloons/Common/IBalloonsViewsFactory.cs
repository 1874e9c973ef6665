/*
 * Creates balloons views asynchronously, each cancellable and wrapped in an IOperationResult.
 * These are a route view array for a read-only list of balloon models, which also takes a tutorial
 * flag, the round summary rewards view, and the pre-round BFF badge container.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Balloons.BffBadge.Views;
using BB.Bingo.RoomModules.Balloons.Common.Models;
using BB.Bingo.RoomModules.Balloons.Round.Views;
using BB.Bingo.RoomModules.Balloons.RoundSummary.Views;
using Core;

namespace BB.Bingo.RoomModules.Balloons.Common
{
    internal interface IBalloonsViewsFactory
    {
        Task<IOperationResult<IBalloonsRouteView[]>> CreateBalloonViewsAsync(
            IReadOnlyList<BalloonModel> balloons, bool isTutorialEnabled, CancellationToken token);
        
        Task<IOperationResult<IBalloonsRoundRewardsView>> CreateRoundSummaryViewAsync(CancellationToken token);

        Task<IOperationResult<IBalloonsBffBadgeContainerView>> CreatePreRoundBffBadgeAsync(CancellationToken cancellationToken);
    }
}
