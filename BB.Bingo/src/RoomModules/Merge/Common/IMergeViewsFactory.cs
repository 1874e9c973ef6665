/*
 * Declares async, cancellable creation of merge views, each returned inside an IOperationResult.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.Room.Common.Mods.ModViews;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;
using Core;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergeViewsFactory
    {
        /// <summary>
        /// Builds an array of item views from a count.
        /// </summary>
        Task<IOperationResult<IMergeItemView[]>> CreateItemViewsAsync(int itemCount, CancellationToken token);

        /// <summary>
        /// Creates preview card views for a read-only list of bingo cards.
        /// </summary>
        Task<IOperationResult<IMergePreviewCardView[]>> CreatePreviewCardViewsAsync(
            IReadOnlyList<IBingoCard> cards, CancellationToken token);
        
        /// <summary>
        /// Returns the stats patterns view as a plain content view.
        /// </summary>
        Task<IOperationResult<IContentView>> CreateStatsPatternsViewAsync(CancellationToken token);
        
        /// <summary>
        /// Returns the general mod fly animation view type, chosen by cell count and a type index.
        /// </summary>
        Task<IOperationResult<IModFlyAnimView>> CreateFlyItemViewAsync(
            int cellCount, int indexType, CancellationToken token);
    }
}
