/*
 * Creates a bingo card from its model asynchronously, returning an operation result; cancellable.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardsFactory {
    Task<OperationResult<IBingoCard>> CreateAsync(BingoCardModel model, CancellationToken token);
}
