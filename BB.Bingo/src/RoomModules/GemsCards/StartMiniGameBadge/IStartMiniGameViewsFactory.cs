/*
 * Creates the start mini-game badge in two forms: a container view for non-mobile and a bare badge
 * view for mobile. Both are asynchronous, cancellable and wrapped in OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    public interface IStartMiniGameViewsFactory
    {
        Task<OperationResult<IStartMiniGameBadgeContainerView>> CreateNotMobileStartMiniGameBadgeAsync(CancellationToken cancellationToken);
        Task<OperationResult<IStartMiniGameBadgeView>> CreateMobileStartMiniGameBadgeAsync(CancellationToken cancellationToken);
    }
}
