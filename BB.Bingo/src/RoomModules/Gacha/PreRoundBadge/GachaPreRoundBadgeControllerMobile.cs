/*
 * Mobile variant of the gacha pre-round badge, where the badge's show and hide buttons trade
 * screen space with the rank view's top places. Showing the badge hides the top places, and hiding
 * it shows them again. The handlers are attached after the badge is added and detached before it
 * is removed, so the buttons do nothing outside that window.
 */
using System;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.RankItem.Views;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views;
using BB.Features.CityEvents;
using BB.Features.Rewards;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge
{
    internal class GachaPreRoundBadgeControllerMobile : GachaPreRoundBadgeControllerBase<IGachaBadgeViewMobile>
    {
        private readonly IRankView _rankView;

        public GachaPreRoundBadgeControllerMobile(IBingoRoomLayoutView layout, BingoEventAggregator bingoEventAggregator, IBingoSession bingoSession, IRewardDescriptionTextCreator rewardDescriptionTextCreator, Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoRoomPromosService cityPromosService, ITopRankAddingItemStrategy topRankAddingItemStrategy, IGachaViewsFactory viewsFactory, IGachaInfoProvider gachaInfoProvider)
            : base(layout, bingoEventAggregator, bingoSession, rewardDescriptionTextCreator, cityEventsProviderFactory, cityPromosService, topRankAddingItemStrategy, viewsFactory, gachaInfoProvider)
        {
            // The rank view is taken from the room layout once, at construction.
            _rankView = layout.GetView<IRankView>();
        }

        protected override void OnBadgeAdded()
        {
            // A badge that is already expanded when added hides the top places at once, matching
            // what the show button would do.
            if (View.IsExpanded)
            {
                _rankView.HideRankTopPlacesAsync();
            }
            
            View.ShowButtonClicked += OnShowButtonClicked;
            View.HideButtonClicked += OnHideButtonClicked;

            base.OnBadgeAdded();
        }

        protected override void OnBadgeRemoving()
        {
            View.ShowButtonClicked -= OnShowButtonClicked;
            View.HideButtonClicked -= OnHideButtonClicked;

            base.OnBadgeRemoving();
        }

        private async void OnShowButtonClicked()
        {
            await _rankView.HideRankTopPlacesAsync();
        }

        private async void OnHideButtonClicked()
        {
            await _rankView.ShowRankTopPlacesAsync();
        }
    }
}
