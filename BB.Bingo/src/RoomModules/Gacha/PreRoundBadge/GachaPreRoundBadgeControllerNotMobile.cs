/*
 * Non-mobile variant of the gacha pre-round badge that passes every dependency to the shared base
 * and uses the plain gacha badge view, so it adds no show or hide handling of its own.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Features.CityEvents;
using BB.Features.Rewards;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge
{
    /// <summary>
    /// It overrides nothing, so its badge behaviour comes entirely from the base controller.
    /// </summary>
    internal class GachaPreRoundBadgeControllerNotMobile : GachaPreRoundBadgeControllerBase<Views.IGachaBadgeView>
    {
        public GachaPreRoundBadgeControllerNotMobile(IBingoRoomLayoutView layout, BingoEventAggregator bingoEventAggregator, IBingoSession bingoSession, IRewardDescriptionTextCreator rewardDescriptionTextCreator, Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoRoomPromosService cityPromosService, ITopRankAddingItemStrategy topRankAddingItemStrategy, IGachaViewsFactory viewsFactory, IGachaInfoProvider gachaInfoProvider)
            : base(layout, bingoEventAggregator, bingoSession, rewardDescriptionTextCreator, cityEventsProviderFactory, cityPromosService, topRankAddingItemStrategy, viewsFactory, gachaInfoProvider)
        {
        }
    }
}
