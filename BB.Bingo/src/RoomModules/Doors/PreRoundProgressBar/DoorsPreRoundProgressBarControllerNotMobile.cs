/*
 * Desktop variant of the pre-round progress controller. It binds the base behaviour to the
 * non-mobile view interface and adds nothing, so the bar refreshes only on balance changes, with
 * no click handling or leaderboard toggling.
 */
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Doors.Common;

namespace BB.Bingo.RoomModules.Doors.PreRoundProgressBar
{
    internal class DoorsPreRoundProgressBarControllerNotMobile : DoorsPreRoundProgressBarControllerBase<IDoorsPreRoundProgressBarView>
    {
        /// <summary>
        /// Forwards every dependency unchanged to the base constructor and keeps no fields of its
        /// own.
        /// </summary>
        public DoorsPreRoundProgressBarControllerNotMobile(
            IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IBingoRoomPromosService cityPromosService,
            IDoorsViewsFactory viewsFactory,
            IDoorsInfoProvider infoProvider,
            ITopRankAddingItemStrategy topRankAddingItemStrategy
        ) : base(layout, bingoEventAggregator, cityPromosService, viewsFactory, infoProvider, topRankAddingItemStrategy)
        {
        }
    }
}
