/*
 * Specialises the rewards table for one tier. It supplies the tier's current level info and, under
 * certain conditions, adds a turn-in bonus row. The level info is read in the constructor and read
 * again on CityCompletedEvent. CityLevelChangedEvent is then sent through DispatchDivingEvent, so
 * handlers of that event see the new LevelInfo. The bonus is priced from duplicate items of the
 * current collection tier.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Inventory;
using BB.Features.Inventory.Events;
using BB.Features.Models;
using BB.Features.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.UI.ShowingBehavior;
using BB.Utils;
using System;
using System.Linq;
using BB.Features.City.Tiers;

namespace BB.Features.Inventory.CollectionItems
{
    public class TierRewardsController : RewardsControllerBase
    {
        public class Parameters : RewardsControllerParameters
        {
            public ITier Tier;
            public CityTier CurrentCollectionTier;
            public bool WithTurnInBonus;
        }
        
        private readonly Parameters _parameters;
        private readonly GameSession _gameSession;
        private CityLevelInfo _levelInfo;
        
        /// <summary>
        /// The base class reads level info through this property, so replacing _levelInfo changes
        /// what it sees.
        /// </summary>
        protected override CityLevelInfo LevelInfo => _levelInfo;
        
        public TierRewardsController(IRewardsTableViewFactory rewardsViewFactory, Func<int, GameSession, ICityFacade> cityFacadeFactory, GameSession gameSession, Parameters parameters)
            : base(rewardsViewFactory, cityFacadeFactory, gameSession, parameters)
        {
            _parameters = parameters;
            _levelInfo = _parameters.Tier.GetCurrentCityLevel();
            _gameSession = gameSession;
        }
        
        protected override void AddExtraCreditRewards(IRewardsTableView rewardsView)
        {
            if (CanShowExtraCreditRewards())
            {
                // The bonus needs extra credit allowed, a current tier of Gold or above, and the
                // city absent from WooActiveCities.
                if (_parameters.CurrentCollectionTier >= CityTier.Gold && !_gameSession.GameInfo.WooActiveCities.Contains(_parameters.CityId))
                    AddTurnInReward(rewardsView);
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is CityCompletedEvent)
            {
                _levelInfo = _parameters.Tier.GetCurrentCityLevel();
                DispatchDivingEvent(CityLevelChangedEvent.Default);
            }
            
            return base.HandleEvent(e);
        }

        private bool CanShowExtraCreditRewards()
        {
            // Requires the caller to ask for the bonus and the city to be a non-tournament city.
            return _parameters.WithTurnInBonus && !CityFacade.City.Tournament;
        }
        
        private void AddTurnInReward(IRewardsTableView rewardsView)
        {
            // Counts duplicates: each item adds Amount minus 1, floored at 0. For example, amounts
            // 3, 1 and 0 give 2 + 0 + 0 = 2.
            var completionCount = CityFacade.Collection.GetItems(_parameters.CurrentCollectionTier)
                .Sum(x => Math.Max(0L, x.Amount - 1L));
            // Rounds up. For example, CollectionItemValue 1.5 with 3 duplicates gives 4.5, which
            // becomes 5. With no duplicates the value is 0 and no row is added.
            var rewardValue = (int)Math.Ceiling(_levelInfo.CollectionItemValue * completionCount);
            if (rewardValue > 0)
                rewardsView.AddTurnInBonus(rewardValue);
        }
    }
}
