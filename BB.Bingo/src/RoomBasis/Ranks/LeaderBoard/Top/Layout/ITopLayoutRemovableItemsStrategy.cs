/*
 * Picks a read-only list of removable items from the current layout items for a given item model.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    public interface ITopLayoutRemovableItemsStrategy
    {
        IReadOnlyList<RankPanelItemModel> GetRemovableItems(IReadOnlyList<RankPanelItemModel> layoutItems, RankPanelItemModel itemModel);
    }
}
