/*
 * Extends the shared power-up views factory with async, cancellable creation of the same four
 * badge kinds that IBingoPowerUpsPathResolver gives paths for, each returning an operation result.
 */
using BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views;
using BB.Features.PowerUps;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.RoomBasis.PowerUps.Common;

internal interface IBingoPowerUpsViewsFactory : IPowerUpViewsFactory {
    Task<OperationResult<IPowerUpBadgeView>> CreateRegularBadgeViewAsync(CancellationToken token);
    Task<OperationResult<IPowerUpBadgeView>> CreateZeroCooldownBadgeViewAsync(CancellationToken token);
    Task<OperationResult<IPowerUpBadgeView>> CreateAutoReleaseBadgeViewAsync(CancellationToken token);
    Task<OperationResult<IPowerUpBadgeView>> CreateZeroCooldownWithAutoReleaseBadgeViewAsync(CancellationToken token);
}
