/*
 * Keeps a gacha pre-round badge's eggs and big-win reward text in step with the shared gacha info
 * provider. Each time the badge is about to be added, the progress model held by that provider is
 * refreshed in place. Eggs won in a finished minigame are folded into the bar, and the previous
 * big-win reward comes back when the city has no gacha event. The view is redrawn only if one of
 * those refreshes changed something, and then the base class adds the badge.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Common.Promo;
using BB.Bingo.Room.Modules.Features.Badges;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top;
using BB.Bingo.RoomBasis.Ranks.LeaderBoard.Top.Layout;
using BB.Bingo.RoomModules.Gacha.Common;
using BB.Bingo.RoomModules.Gacha.PreRoundBadge.Views;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.Rewards;
using BB.Features.Models.Rewards;

namespace BB.Bingo.RoomModules.Gacha.PreRoundBadge
{
    internal abstract class GachaPreRoundBadgeControllerBase<TView> : PreRoundBadgeControllerBase<TView>
        where TView : class, IGachaBadgeView
    {
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly IGachaViewsFactory _viewsFactory;
        private readonly IGachaInfoProvider _gachaInfoProvider;

        protected GachaPreRoundBadgeControllerBase(IBingoRoomLayoutView layout, BingoEventAggregator bingoEventAggregator, IBingoSession bingoSession, IRewardDescriptionTextCreator rewardDescriptionTextCreator, Func<int, ICityEventsProvider> cityEventsProviderFactory, IBingoRoomPromosService cityPromosService, ITopRankAddingItemStrategy topRankAddingItemStrategy, IGachaViewsFactory viewsFactory, IGachaInfoProvider gachaInfoProvider)
            : base(layout, bingoEventAggregator, cityPromosService, topRankAddingItemStrategy)
        {
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
            _viewsFactory = viewsFactory;
            _gachaInfoProvider = gachaInfoProvider;
            // The events provider is resolved once, for the city of the session given at
            // construction.
            _cityEventsProvider = cityEventsProviderFactory(bingoSession.City.Id);
        }

        protected override TopRankPanelPriority TopRankPanelPriority => TopRankPanelPriority.RoomModuleItem;

        protected override Task<Core.OperationResult<TView>> CreateBadgeViewAsync()
        {
            return _viewsFactory.CreatePreRoundBadgeAsync<TView>(StopToken);
        }

        protected override void UpdateBadgeView()
        {
            View.ResetEggs();

            // Eggs are numbered from 1, so a progress value of 3 activates eggs 1, 2 and 3, and a
            // value of 0 activates none.
            for (var i = 1; i <= _gachaInfoProvider.ProgressBarModel.ProgressBarValue; i++)
            {
                View.ActivateEgg(i);
            }

            var bigRewardModel = _gachaInfoProvider.ProgressBarModel.BigWinReward;
            var rewardText = _rewardDescriptionTextCreator.Create(bigRewardModel.Type, new Options()
            {
                Id = bigRewardModel.ItemId,
                Amount = bigRewardModel.Amount,
                ExpirationTime = bigRewardModel.Amount
            });
            View.SetRewardsText(rewardText);
        }

        protected override void OnBadgeAdding()
        {
            // Progress is refreshed before the base adds the badge, and the view is redrawn only
            // when the refresh reports a change.
            if (TryUpdateProgressData())
            {
                UpdateBadgeView();
            }

            base.OnBadgeAdding();
        }

        private bool TryUpdateProgressData()
        {
            if (!_gachaInfoProvider.IsProgressBarAvailable)
            {
                return false;
            }

            // Both refreshes are stored in locals before being combined, so the big-reward check
            // still runs when eggs were already updated; a short-circuiting || written inline
            // would skip it.
            var isWonRewardsUpdated = TryUpdateWonEggs();
            var isBigRewardUpdated = TryUpdateBigReward();

            return isWonRewardsUpdated || isBigRewardUpdated;
        }

        private bool TryUpdateWonEggs()
        {
            // Once the provider's flag is set, later calls add no eggs until something else clears
            // it, so one minigame result is counted only once however often the badge is added.
            if (!_gachaInfoProvider.MinigameHasRewardsOnProgressBar && _gachaInfoProvider.IsMinigameAvailable)
            {
                var model = _gachaInfoProvider.MinigameModel;
                var progressBarModel = _gachaInfoProvider.ProgressBarModel;
                
                _gachaInfoProvider.MinigameHasRewardsOnProgressBar = true;

                // Only GachaEgg rewards across every spin are summed, and the total is cast to
                // int.
                var totalWonEggs = (int)model.Spins.Sum(rewards => rewards.Where((reward => reward.Type == RewardType.GachaEgg)).Sum(s => s.Amount));
                // The bar wraps at its size: with value 3, 4 won eggs and size 5, the new value is
                // (3 + 4) % 5 = 2.
                progressBarModel.ProgressBarValue = (progressBarModel.ProgressBarValue + totalWonEggs) % progressBarModel.ProgressBarSize;

                return true;
            }

            return false;
        }

        private bool TryUpdateBigReward()
        {
            var progressBarModel = _gachaInfoProvider.ProgressBarModel;

            // When the city has no gacha event and an earlier reward was kept, that reward
            // replaces the current big-win reward and counts as a change.
            if (!_cityEventsProvider.CheckEventExist(RoomEventTypes.Gacha) && progressBarModel.OldBigWinReward != null)
            {
                progressBarModel.BigWinReward = progressBarModel.OldBigWinReward;
                return true;
            }

            return false;
        }
    }
}
