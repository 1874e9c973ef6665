/*
 * Converted progress message: the items found so far and the merge steps, both stored as given in
 * readonly fields.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Merge.Common.Models
{
    internal class MergeProgressModel
    {
        public readonly IReadOnlyList<MergeItemModel> FoundedItems;
        public readonly IReadOnlyList<MergeActionItemModel> Steps;

        public MergeProgressModel(IReadOnlyList<MergeItemModel> foundedItems, IReadOnlyList<MergeActionItemModel> steps)
        {
            FoundedItems = foundedItems;
            Steps = steps;
        }
    }
}
