/*
 * Returns a sorted list of rank panel item models from a given list.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    public interface ITopRankPanelSortingStrategy
    {
        List<RankPanelItemModel> Sort(List<RankPanelItemModel> list);
    }
}
