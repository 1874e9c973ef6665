/*
 * Creates dynamic pattern views asynchronously with a cancellation token, each inside an operation
 * result: the character, a stats patterns view typed as a plain content view, the card progress
 * bar and its fly item, and preview cards. Preview cards are built from a list of bingo cards and
 * come back as an array.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.PreviewCards.Views;
using Core;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
    internal interface IDynamicPatternViewsFactory
    {
        Task<OperationResult<IDynamicPatternCharacterView>> CreateCharacterViewAsync(CancellationToken token);
        Task<OperationResult<IContentView>> CreateStatsPatternsViewAsync(CancellationToken token);
        Task<OperationResult<IDynamicPatternCardProgressBarView>> CreateCardProgressBarViewAsync(CancellationToken token);
        Task<OperationResult<IDynamicPatternCardProgressBarFlyItemView>> CreateCardProgressBarFlyItemViewAsync(CancellationToken token);
        Task<IOperationResult<IDynamicPatternPreviewCardView[]>> CreatePreviewCardViewsAsync(IReadOnlyList<IBingoCard> cards,
            CancellationToken token);
    }
}
