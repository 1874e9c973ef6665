/*
 * Turns reward dispatches and progress notifications into a first-in, first-out queue of island
 * map animation events. As a reward pre-dispatch processor, it accepts four reward types, locks
 * the affected city, milestone and island view models through the provider, and queues city unlock
 * and star events. Milestone events are queued later, when the milestone producer reports
 * progress. The three producer subscriptions are made in the constructor and released in Dispose.
 * Each notification raises AnimationRequested, so a consumer can check HasEvents and drain
 * DequeEvents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.StaticData;
using BB.Features.Facelift.World.Islands.Milestones.Models;
using BB.Features.Facelift.World.Islands.Models;
using BB.Features.MapMilestones;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Stars;
using BB.Features.User.Inventory.CityTicket;
using BB.Utils;

namespace BB.Features.Facelift.World.Islands.Animations
{
    public class IslandsAnimationEventsHolder
        : IIslandsAnimationEventsHolder
            , IRewardPreDispatchProcessor
            , IDisposable
    {
        /// <summary>
        /// The event starts with an empty handler, so Invoke needs no null check even when there
        /// are no subscribers.
        /// </summary>
        public event Action AnimationRequested = () => { };
        
        private readonly IIslandViewModelFactory _factory;
        private readonly IIslandViewModelProvider _provider;
        private readonly IIslandFacade _facade;
        
        private readonly IStaticDataRepository _repository;

        private readonly ICityTicketEventProducer _cityTicketEventProducer;
        private readonly IStarsProgressEventProducer _starsProgressEventProducer;
        private readonly IMapMilestoneEventProducer _mapMilestoneEventProducer;
        private readonly IFaceliftSettings _settings;

        /// <summary>
        /// These are the reward types ShouldIntercept accepts. Intercept has a case for each, so a
        /// type added here needs a matching case or it is accepted and then ignored.
        /// </summary>
        private readonly RewardType[] _animatedRewards =
        {
            RewardType.Stars, 
            RewardType.RoomTicket, 
            RewardType.MapMilestoneUnlocked, 
            RewardType.MapMilestoneProgress, 
        };

        private readonly Queue<AnimationEvent> _events = new Queue<AnimationEvent>();

        public IslandsAnimationEventsHolder(
            IIslandViewModelFactory factory,
            IIslandViewModelProvider provider,
            IIslandFacade facade,
            IStaticDataRepository repository,
            ICityTicketEventProducer cityTicketEventProducer,
            IStarsProgressEventProducer starsProgressEventProducer,
            IMapMilestoneEventProducer mapMilestoneEventProducer,
            IFaceliftSettings settings)
        {
            _provider = provider;
            _repository = repository;
            _cityTicketEventProducer = cityTicketEventProducer;
            _starsProgressEventProducer = starsProgressEventProducer;
            _facade = facade;
            _mapMilestoneEventProducer = mapMilestoneEventProducer;
            _settings = settings;
            _factory = factory;
            
            _cityTicketEventProducer.Added += OnCityTicketAdded;
            _starsProgressEventProducer.StarsAdded += OnStarsAdded;
            _mapMilestoneEventProducer.ProgressAdded += OnProgressAdded;
        }

        public bool HasEvents => _events.Count > 0;

        /// <summary>
        /// Lazy: events leave the queue only as the caller enumerates, so stopping early keeps the
        /// rest. Events enqueued mid-enumeration are still yielded because Count is rechecked on
        /// each pass.
        /// </summary>
        public IEnumerable<AnimationEvent> DequeEvents()
        {
            while (_events.Count > 0)
            {
                yield return _events.Dequeue();
            }
        }

        public void ClearEvents()
        {
            _events.Clear();
        }

        /// <summary>
        /// Returns true for matching rewards even when the feature is off; the flag is only checked
        /// in Intercept, which then does nothing.
        /// </summary>
        public bool ShouldIntercept(RewardModel reward)
        {
            return _animatedRewards.Contains(reward.Type);
        }

        public void Intercept(RewardModel reward)
        {
            if (!_settings.IsFeatureActive)
            {
                return;
            }

            switch (reward.Type)
            {
                case RewardType.RoomTicket:
                    ProcessRoomTicket(reward);
                    break;
                case RewardType.Stars:
                    ProcessStars(reward);
                    break;
                case RewardType.MapMilestoneUnlocked:
                    ProcessMilestoneUnlocked(reward);
                    break;
                case RewardType.MapMilestoneProgress:
                    ProcessMilestoneProgress(reward);
                    break;
            }
        }

        public void Dispose()
        {
            _cityTicketEventProducer.Added -= OnCityTicketAdded;
            _starsProgressEventProducer.StarsAdded -= OnStarsAdded;
            _mapMilestoneEventProducer.ProgressAdded -= OnProgressAdded;
        }

        /// <summary>
        /// The milestone event is queued before AnimationRequested fires, so a listener that drains
        /// the queue in response already sees it.
        /// </summary>
        private void OnProgressAdded(int milestoneId, long _)
        {
            HandleMilestoneProgressAdded(milestoneId);
            AnimationRequested.Invoke();
        }

        /// <summary>
        /// Star and ticket notifications only signal; their events are queued by Intercept, not
        /// here.
        /// </summary>
        private void OnStarsAdded(int cityId, long _)
        {
            AnimationRequested.Invoke();
        }

        private void OnCityTicketAdded(int cityId)
        {
            AnimationRequested.Invoke();
        }

        /// <summary>
        /// RoomTicket rewards carry the city in ItemId, while Stars and MilestoneUnlocked carry it
        /// in Options.CityId; any other type yields -1.
        /// </summary>
        private static int GetCityId(RewardModel reward)
        {
            switch (reward.Type)
            {
                case RewardType.RoomTicket:
                    return reward.ItemId;
                case RewardType.Stars:
                case RewardType.MapMilestoneUnlocked:
                    return reward.Options.CityId;
                default:
                    return -1;
            }
        }

        private void HandleMilestoneProgressAdded(int milestoneId)
        {
            // Nothing is queued when the feature is off or when the factory cannot build a view
            // model for this milestone.
            if (!_settings.IsFeatureActive || !_factory.TryCreateMilestoneViewModel(milestoneId, out var viewModel))
            {
                return;
            }

            var animationEvent = new MilestoneAnimationEvent
            {
                MilestoneId = milestoneId,
                Island = _facade.GetIslandByMilestoneId(milestoneId),
                ViewModel = viewModel
            };

            // Keeps a pending city unlock behind the milestone. With [CityUnlock, Star] queued,
            // the head is taken out, then Milestone and CityUnlock are added, giving [Star,
            // Milestone, CityUnlock]. Only the head is checked.
            if (_events.Any() && _events.Peek() is CityUnlockAnimationEvent) 
            {
                var cityUnlock = _events.Dequeue();
                _events.Enqueue(animationEvent);
                _events.Enqueue(cityUnlock);
            }
            else
            {
                _events.Enqueue(animationEvent);
            }
        }

        private void ProcessMilestoneProgress(RewardModel reward)
        {
            // Only locks the milestone view model; the matching event is queued when the producer
            // reports progress.
            var milestoneId = reward.ItemId;
            LockMilestone(milestoneId);
        }

        private void ProcessRoomTicket(RewardModel reward)
        {
            var cityId = GetCityId(reward);
            var index = _repository.BingoCitySequence.IndexOf(cityId);

            // Skips a city that is not in the sequence (negative index) and the first city, which
            // has no predecessor to animate from.
            if (index <= 0)
            {
                return;
            }

            var cityEvent = new CityUnlockAnimationEvent();
            
            var island = _facade.GetIslandByCityId(cityId);
            cityEvent.Island = island;
            cityEvent.CityIndex = island.CityIds.IndexOf(cityId);
            
            // Example: with sequence [10, 20, 30] and a ticket for city 20, the index is 1 and the
            // previous city is 10; both cities are located on their islands and locked.
            var previousCityId = _repository.BingoCitySequence[index - 1];
            var previousIsland = _facade.GetIslandByCityId(previousCityId);
            cityEvent.PreviousIsland = previousIsland;
            cityEvent.PreviousCityIndex = previousIsland.CityIds.IndexOf(previousCityId);
            
            LockCity(cityId);
            LockCity(previousCityId);

            // Different island indexes mean the ticket crosses to a new island, so that island is
            // flagged as unlocked and its view model is locked too.
            if (island.Index != cityEvent.PreviousIsland.Index)
            {
                cityEvent.IslandUnlocked = true;
                LockIsland(island.Index);
            }

            _events.Enqueue(cityEvent);
        }
        
        private void ProcessStars(RewardModel reward)
        {
            var animationEvent = new StarAnimationEvent();
            
            var cityId = GetCityId(reward);
            animationEvent.Island = _facade.GetIslandByCityId(cityId);
            animationEvent.CityIndex = animationEvent.Island.CityIds.IndexOf(cityId);
            // This is the next star slot after the current count: a city view model with 2 stars
            // gives StarIndex 3.
            animationEvent.StarIndex = _factory.CreateCityViewModel(cityId).StarsAmount + 1;
            
            LockCity(cityId);
            
            _events.Enqueue(animationEvent);
        }
        
        /// <summary>
        /// Locks the island's milestone and the island itself without queueing an event.
        /// </summary>
        private void ProcessMilestoneUnlocked(RewardModel reward)
        {
            var cityId = GetCityId(reward);
            var island = _facade.GetIslandByCityId(cityId);
            
            LockMilestone(island.MilestoneId);
            LockIsland(island.Index);
        }

        private void LockCity(int cityId)
        {
            _provider.LockCityViewModel(cityId);
        }
        
        private void LockMilestone(int milestoneId)
        {
            _provider.LockMilestoneViewModel(milestoneId);
        }
        
        private void LockIsland(int index)
        {
            _provider.LockIslandViewModel(index);
        }
    }
}
