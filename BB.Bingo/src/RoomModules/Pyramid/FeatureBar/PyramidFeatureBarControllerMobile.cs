/*
 * Builds the Pyramid feature bar controller for the mobile layout, which uses the base
 * controller's show, accrual and hide flow unchanged and adds no hooks of its own.
 */
using System;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;

namespace BB.Bingo.RoomModules.Pyramid.FeatureBar
{
    /// <summary>
    /// Keeps the base OnBarShowingAsync and OnBarHidden defaults, so no layout work is awaited
    /// between creating the bar view and placing it.
    /// </summary>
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
