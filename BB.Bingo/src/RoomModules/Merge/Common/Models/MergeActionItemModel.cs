/*
 * Converted merge step: the items on a card that merge and the item they produce. Fields are
 * readonly, and the list is stored as given.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergeActionItemModel
    {
        public readonly int CardId;
        public readonly IReadOnlyList<MergeItemModel> Items;
        public readonly MergeItemModel ResultItem;

        public MergeActionItemModel(int cardId, IReadOnlyList<MergeItemModel> items, MergeItemModel resultItem)
        {
            CardId = cardId;
            Items = items;
            ResultItem = resultItem;
        }
    }
}
