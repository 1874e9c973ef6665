/*
 * Asynchronously creates the preview cards switcher view and an array of preview card views for a
 * list of bingo cards. Both calls take a cancellation token and return their output wrapped in
 * IOperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget.Views;
using Core;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal interface IPreviewCardViewsFactory
    {
        Task<IOperationResult<IPreviewCardsSwitcherView>> CreatePreviewCardsSwitcherViewAsync(CancellationToken token);

        Task<IOperationResult<IPreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards, CancellationToken token);
    }
}
