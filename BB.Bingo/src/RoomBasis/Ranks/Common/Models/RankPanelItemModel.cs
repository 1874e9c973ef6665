/*
 * Pairs a content view with a TopRankPanelPriority so the top rank layout can place, sort and
 * filter panel items by their priority.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;

namespace BB.Bingo.RoomBasis.Ranks.Common.Models
{
    public class RankPanelItemModel
    {
        public readonly IContentView View;
        public readonly TopRankPanelPriority Priority;

        public RankPanelItemModel(IContentView view, TopRankPanelPriority priority)
        {
            Priority = priority;
            View = view;
        }
    }
}
