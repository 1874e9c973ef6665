/*
 * Lists the items that may be evicted for a new one: only those with strictly lower priority,
 * highest priority first. Equal priority is never evicted, and the presenter takes from the end,
 * so the lowest priority goes first.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    public class TopLayoutRemovableItemsStrategy : ITopLayoutRemovableItemsStrategy
    {
        public IReadOnlyList<RankPanelItemModel> GetRemovableItems(
            IReadOnlyList<RankPanelItemModel> layoutItems,
            RankPanelItemModel itemModel)
        {
            return layoutItems.Where(w => w.Priority < itemModel.Priority).OrderByDescending(s => s.Priority).ToList();
        }
    }
}
