/*
 * Exposes the placeholder node and the shared table model as settable properties that rank list
 * controllers read while running.
 */
using BB.Bingo.RoomBasis.Ranks.Common.Models;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankList
{
    internal abstract class RankListControllerBase : ControllerBase
    {
        public ContainerNode UserListPlaceholder { get; set; }
        public RankUserTableModel RankUserTableModel { get; set; }
    }
}
