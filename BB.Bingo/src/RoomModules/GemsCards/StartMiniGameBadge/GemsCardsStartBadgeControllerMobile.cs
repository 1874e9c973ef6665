/*
 * The mobile start-minigame badge, built on the pre-round badge base. Its view comes from the
 * factory's mobile method, which loads the badge alone without a container. The view's Clicked is
 * hooked when the badge is added and unhooked just before removal, so each added badge holds one
 * subscription. A click runs the start-minigame command with this controller as the parent, which
 * supplies its view context and stop token.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge.Views;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using Core;

namespace BB.Bingo.RoomModules.GemsCards.StartMiniGameBadge
{
    internal class GemsCardsStartBadgeControllerMobile : PreRoundBadgeControllerBase<IStartMiniGameBadgeView>
    {
        private readonly IStartMiniGameViewsFactory _startMiniGameViewsFactory;
        private readonly IStartGemsMinigameCommand _startGemsMinigameCommand;

        public GemsCardsStartBadgeControllerMobile(IBingoRoomLayoutView layout,
            BingoEventAggregator bingoEventAggregator,
            IStartMiniGameViewsFactory startMiniGameViewsFactory,
            IBingoRoomPromosService cityPromosService,
            IStartGemsMinigameCommand startGemsMinigameCommand,
            ITopRankAddingItemStrategy topRankAddingItemStrategy)
            : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _startMiniGameViewsFactory = startMiniGameViewsFactory;
            _startGemsMinigameCommand = startGemsMinigameCommand;
        }

        /// <summary>
        /// Sets where this badge ranks in the top rank panel, as the minigame start button.
        /// </summary>
        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.MinigameStartButton;

        protected override Task<OperationResult<IStartMiniGameBadgeView>> CreateBadgeViewAsync()
        {
            return _startMiniGameViewsFactory.CreateMobileStartMiniGameBadgeAsync(StopToken);
        }

        /// <summary>
        /// Left empty: the view exposes only a click event, so there is nothing to refresh.
        /// </summary>
        protected override void UpdateBadgeView()
        {
            
        }

        protected override void OnBadgeAdded()
        {
            View.Clicked += OnMinigameStartButtonClick;

            base.OnBadgeAdded();
        }

        protected override void OnBadgeRemoving()
        {
            View.Clicked -= OnMinigameStartButtonClick;
            
            base.OnBadgeRemoving();
        }

        private void OnMinigameStartButtonClick()
        {
            _startGemsMinigameCommand.Execute(this);
        }
    }
}
