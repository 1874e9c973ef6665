/*
 * Base for the leaderboard tab controllers, holding the rank view and table model that a caller
 * sets and subclasses read.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Controllers;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.Board
{
    internal abstract class RankTabsControllerBase : ControllerBase
    {
        public IRankView RankView { protected get; set; }

        public RankUserTableModel RankUserTableModel { protected get; set; }
    }
}
