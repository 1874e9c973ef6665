/*
 * Creates a pre-round badge of a caller-chosen type implementing IGachaBadgeView, asynchronously
 * and inside an operation result.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views;
using Core;

namespace BB.Bingo.RoomModules.Gacha.Common
{
    public interface IGachaViewsFactory
    {
        Task<OperationResult<TView>> CreatePreRoundBadgeAsync<TView>(CancellationToken cancellationToken)
            where TView : IGachaBadgeView;
    }
}
