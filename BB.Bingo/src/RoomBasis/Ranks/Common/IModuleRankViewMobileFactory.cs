/*
 * Creates a rank view and reports whether it is active.
 */
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;

namespace BB.Bingo.RoomBasis.Ranks.Common
{
    internal interface IModuleRankViewMobileFactory
    {
        bool IsActive { get; }

        IRankView Create();
    }
}
