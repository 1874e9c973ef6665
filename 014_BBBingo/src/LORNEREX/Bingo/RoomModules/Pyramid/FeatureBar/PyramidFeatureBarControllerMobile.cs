using System;
using LORNEREX.Bingo.Room.Common.Mods;
using LORNEREX.Bingo.Room.Common.Events;
using LORNEREX.Bingo.Common.Session;
using LORNEREX.Bingo.Room.Common.Layout;
using LORNEREX.Bingo.Room.Modules.Features.FlyAnimator;
using LORNEREX.Bingo.RoomModules.Pyramid.Common;
using LORNEREX.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;

namespace LORNEREX.Bingo.RoomModules.Pyramid.FeatureBar
{
    internal class PyramidFeatureBarControllerMobile : PyramidFeatureBarControllerBase
    {
        /// <summary>
        /// Adds nothing to the base; the top rank places stay visible while the bar is shown.
        /// </summary>
        public PyramidFeatureBarControllerMobile(
            IBingoSession bingoSession,
            IBingoRoomLayoutView layoutView,
            BingoEventAggregator bingoEventAggregator,
            IItemModFlyAnimator animator,
            IPyramidInfoProvider infoProvider,
            IPyramidViewsFactory viewsFactory, 
            Func<IRoundPromoBadgeViewPresenter> promoTimerPresenterFactory,
            IFeatureModsSoundPlayerProvider soundPlayerProvider)
            :base (bingoSession, layoutView, bingoEventAggregator, animator, infoProvider, viewsFactory, promoTimerPresenterFactory, soundPlayerProvider)
        {
           
        }
    }
}
