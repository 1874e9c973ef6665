/*
 * Two sort orders for top panel items by Priority: ascending for mobile and descending for
 * non-mobile. Both sort the given list in place and return it.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top
{
    
    public class SortingStrategyMobile : ITopRankPanelSortingStrategy
    {
        public List<RankPanelItemModel> Sort(List<RankPanelItemModel> list)
        {
            list.Sort((i1, i2) => i1.Priority.CompareTo(i2.Priority));
            return list;
        }
    }
    
    public class SortingStrategyNotMobile : ITopRankPanelSortingStrategy
    {
        public List<RankPanelItemModel> Sort(List<RankPanelItemModel> list)
        {
            // The lambda parameters are swapped, which reverses the comparison and gives
            // descending Priority.
            list.Sort((i2, i1) => i1.Priority.CompareTo(i2.Priority));
            return list;
        }
    }
}
