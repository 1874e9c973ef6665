/*
 * Declares two cancellable merge animations. ShowItemsAsync shows an item array against a bingo
 * card, item views and a preview card view. ShowMergeItemsAsync plays merge action steps using a
 * card view, item views keyed by int and the preview card.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.Merge.Card.Views;
using BB.Bingo.RoomModules.Merge.Common.Models;
using BB.Bingo.RoomModules.Merge.PreviewCards.Views;

namespace BB.Bingo.RoomModules.Merge.Common
{
    internal interface IMergeAnimator
    {
        Task ShowItemsAsync(MergeItemModel[] items, MergePanelConfigModel configModel, IBingoCard bingoCard, 
            IMergeItemView[] views, IMergePreviewCardView previewCardView, CancellationToken token);

        Task ShowMergeItemsAsync(MergeActionItemModel[] steps, MergePanelConfigModel configModel,
            IMergeCardView cardView, IDictionary<int, IMergeItemView> itemViews,
            IMergePreviewCardView previewCardView, CancellationToken token);
    }
}
