/*
 * Marker interface that adds nothing to IRankItemView, giving the mobile top rank item its own
 * type.
 */
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Views
{
    internal interface IRankTopItemMobileView : IRankItemView
    {
    }
}
