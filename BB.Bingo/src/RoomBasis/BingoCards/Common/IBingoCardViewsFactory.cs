/*
 * Builds a card view for a card model asynchronously; cancellable, with an operation result.
 */
using BB.Bingo.RoomBasis.BingoCards.Card;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Common;

internal interface IBingoCardViewsFactory {
    Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model, CancellationToken token);
}
