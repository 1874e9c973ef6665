/*
 * Creates the views and components of the Gems cards mini-game. Card and gem-amount components are
 * built synchronously over an existing mini-game view. Loot table, tiles, summary and win views
 * are created asynchronously and cancellably inside OperationResult. Each async method takes a
 * card number; the tiles view also takes the purchase result model, the summary view the summary
 * model and the win view a summary item model.
 */
using BB.Bingo.RoomModules.GemsCards.Common.Models;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views;
using BB.Bingo.RoomModules.GemsCards.MiniGame.Views.InternalSummary;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.GemsCards.MiniGame
{
    public interface IGemsCardsMiniGameViewsFactory
    {
        IReadOnlyList<IGemsCardComponent> CreateCardComponents(IGemsCardsMiniGameView view);
        IGemAmountComponent CreateGemAmountComponent(IGemsCardsMiniGameView view);
        Task<OperationResult<IGemsCardsLootTableView>> CreateLootTableViewAsync(int cardNumber, CancellationToken cancellationToken);
        Task<OperationResult<IGemsCardsTilesView>> CreateTilesViewAsync(int cardNumber, MinigamePurchaseCardResultModel purchaseResult, CancellationToken cancellationToken);
        Task<OperationResult<IGemsCardsMinigameSummaryView>> CreateMinigameSummaryViewAsync(int selectedCardNumber, MinigameSummaryModel summaryModel, CancellationToken cancellationToken);
        Task<OperationResult<IGemsWinView>> CreateWinViewAsync(MinigameSummaryItemModel entities, int selectedCardNumber, CancellationToken cancellationToken);
    }
}
