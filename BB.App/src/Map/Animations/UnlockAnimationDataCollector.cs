/*
 * Records progress events as a list of AnimationData entries for unlock animations. The
 * constructor subscribes four handlers to the star, city ticket and map milestone producers, and
 * each handler appends one entry. Entries accumulate in the order they arrive until Clean, which
 * LockedLabelsManager.CleanLockedData calls. Star and ticket events are recorded only for bingo
 * map cities, while milestone events are always recorded. Dispose removes the same four handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.Stars;
using BB.Features.Stars.Models;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.City;
using BB.Features.MapMilestones;
using BB.Utils;

namespace BB.App.Map.Animations
{
    public class UnlockAnimationDataCollector : IUnlockAnimationDataCollector, IDisposable
    {
        private readonly IStarsProgressEventProducer _starsProgressEventProducer;
        private readonly ICityTicketEventProducer _cityTicketEventProducer;
        private readonly IMapMilestoneEventProducer _mapMilestoneEventProducer;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;
        /// <summary>
        /// Entries are kept in arrival order and duplicates are kept, so two stars events for one
        /// city give two entries.
        /// </summary>
        private readonly List<AnimationData> _animationData = new List<AnimationData>();

        public UnlockAnimationDataCollector(
            IStarsProgressEventProducer starsProgressEventProducer,
            ICityTicketEventProducer cityTicketEventProducer,
            IMapMilestoneEventProducer mapMilestoneEventProducer,
            Func<int, ICityFacade> cityFacadeFactory
        )
        {
            _starsProgressEventProducer = starsProgressEventProducer;
            _cityTicketEventProducer = cityTicketEventProducer;
            _cityFacadeFactory = cityFacadeFactory;
            _mapMilestoneEventProducer = mapMilestoneEventProducer;
            
            _starsProgressEventProducer.StarsAdded += OnStarsAdded;
            _cityTicketEventProducer.Added += OnCityTicketAdded;
            _mapMilestoneEventProducer.MilestoneUnlocked += OnMapMilestoneUnlocked;
            _mapMilestoneEventProducer.ProgressAdded += OnMapMilestoneProgressAdded;
        }

        /// <summary>
        /// Exposes the live list rather than a copy, so readers see later additions and Clean.
        /// </summary>
        public IReadOnlyList<AnimationData> Data => _animationData;

        public void Clean()
        {
            _animationData.Clear();
        }

        public bool HasAnimationData(params RewardType[] rewardTypes)
        {
            return _animationData.Any(d => d.RewardType.In(rewardTypes));
        }

        /// <summary>
        /// Detaches from the producers. Until this runs, the producers keep a reference to this
        /// collector and it keeps adding entries.
        /// </summary>
        public void Dispose()
        {
            _starsProgressEventProducer.StarsAdded -= OnStarsAdded;
            _cityTicketEventProducer.Added -= OnCityTicketAdded;
            _mapMilestoneEventProducer.MilestoneUnlocked -= OnMapMilestoneUnlocked;
            _mapMilestoneEventProducer.ProgressAdded -= OnMapMilestoneProgressAdded;
        }
        
        private void OnStarsAdded(int cityId, long amount)
        {
            // The city facade is obtained through the factory for each event, and non-bingo cities
            // are ignored.
            if (!_cityFacadeFactory(cityId).City.IsBingoMapCity)
            {
                return;
            }
            
            AnimationData data = new AnimationData
            {
                CityId = cityId,
                Amount = amount,
                RewardType = RewardType.Stars
            };
            
            _animationData.Add(data);
        }

        private void OnCityTicketAdded(int cityId)
        {
            if (!_cityFacadeFactory(cityId).City.IsBingoMapCity)
            {
                return;
            }
            
            // Ticket entries carry no amount, so Amount keeps its default.
            AnimationData data = new AnimationData
            {
                CityId = cityId,
                RewardType = RewardType.RoomTicket
            };
            
            _animationData.Add(data);
        }

        private void OnMapMilestoneUnlocked(int milestoneId, int cityId)
        {
            // Unlock entries hold both the milestone id and the city id, but no amount.
            AnimationData data = new AnimationData
            {
                MilestoneId = milestoneId,
                CityId = cityId,
                RewardType = RewardType.MapMilestoneUnlocked
            };
            
            _animationData.Add(data);
        }

        private void OnMapMilestoneProgressAdded(int milestoneId, long amount)
        {
            // Progress entries have no city id, so CityId keeps its default.
            AnimationData data = new AnimationData
            {
                MilestoneId = milestoneId,
                Amount = amount,
                RewardType = RewardType.MapMilestoneProgress
            };
            
            _animationData.Add(data);
        }
    }
}
