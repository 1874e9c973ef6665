/*
 * Creates a rank view with no arguments.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem
{
    internal interface IRankViewFactory
    {
        IRankView Create();
    }
}
