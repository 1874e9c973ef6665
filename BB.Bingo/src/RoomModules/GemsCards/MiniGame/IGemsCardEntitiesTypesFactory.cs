/*
 * Builds a summary item view for one mini-game card entity model. Creation is asynchronous and
 * cancellable, and the view is returned inside an OperationResult.
 */
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public interface IGemsCardEntitiesTypesFactory
    {
        Task<OperationResult<IGemsCardsMinigameSummaryItemView>> CreateSummaryItemViewAsync(MinigameCardEntityModel entityModel, CancellationToken cancellationToken);
    }
}
