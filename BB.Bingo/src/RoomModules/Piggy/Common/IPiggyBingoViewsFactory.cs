/*
 * Creates the piggy round summary animation view and the tooltip badge asynchronously with a
 * cancellation token. Each task yields the view wrapped in an OperationResult.
 */
using BB.Bingo.RoomModules.Piggy.BffBadge.Views;
using BB.Bingo.RoomModules.Piggy.RoundSummary.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Piggy.Common {
    internal interface IPiggyBingoViewsFactory {
        Task<OperationResult<IPiggyRoundSummaryAnimationView>> CreateSummaryAnimationViewAsync(
            CancellationToken token
        );

        Task<OperationResult<IPiggyBffBadgeTooltip>> CreateBffBadgeAsync(
            CancellationToken token
        );
    }
}
