/*
 * Builds the container view for the scratch cards start mini-game badge asynchronously, with
 * cancellation, returning it inside an OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge.Views;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.ScratchCards.StartMiniGameBadge
{
    public interface IScratchCardsStartMiniGameViewsFactory
    {
        Task<OperationResult<IScratchCardsMiniGameContainerView>> CreateStartMiniGameBadgeAsync(
            CancellationToken cancellationToken);
    }
}
