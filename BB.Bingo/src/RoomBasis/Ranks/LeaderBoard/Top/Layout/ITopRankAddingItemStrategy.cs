/*
 * Adds a rank panel item model to the layout or removes it from the layout.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout
{
    public interface ITopRankAddingItemStrategy
    {
        void AddItemToLayout(RankPanelItemModel itemModel);

        void RemoveItemFromLayout(RankPanelItemModel itemModel);
    }
}
