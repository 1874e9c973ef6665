/*
 * Adds the non-mobile layout steps to the Pyramid feature bar controller through the base class
 * hooks. Before the bar is placed, OnBarShowingAsync awaits the rank view hiding its top places
 * one by one, and after the bar is removed OnBarHidden shows them again. The base rechecks
 * liveness after the hook, so a stop during hiding leaves the view unplaced.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Features.FlyAnimator;
using BB.Bingo.RoomModules.Pyramid.Common;
using BB.Bingo.RoomModules.RoundEvents.Promo.Badges.Round;

namespace BB.Bingo.RoomModules.Pyramid.FeatureBar
{
    /// <summary>
    /// On this layout the top rank places are hidden while the bar is shown and restored after it
    /// is removed.
    /// </summary>
    internal class PyramidFeatureBarControllerNotMobile : PyramidFeatureBarControllerBase
    {
        /// <summary>
        /// The base keeps its layout view private, so the same instance is stored again here for
        /// the hooks.
        /// </summary>
        private readonly IBingoRoomLayoutView _layoutView;

        public PyramidFeatureBarControllerNotMobile(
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
            _layoutView = layoutView;
        }

        protected override async Task OnBarShowingAsync()
        {
            await base.OnBarShowingAsync();

            // The controller may have stopped while awaiting, so the rank view is left alone.
            if (IsControllerAlive == false) 
                return;

            await _layoutView.GetView<IRankView>().HideRankTopPlacesInTurnAsync(StopToken);
        }
        protected override void OnBarHidden()
        {
            // Runs after the base has removed the bar item from the top layout and disposed its
            // view.
            _layoutView.GetView<IRankView>().ShowRankTopPlacesAsync();
            
            base.OnBarHidden();
        }
    }
}
