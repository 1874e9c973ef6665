/*
 * Counts completed tiers per city in the session's CitiesCompleted map and announces each
 * completion with the city ID and its current tier. Give stores the new count first and only then
 * builds a city facade through the injected factory, passing the session it has just updated.
 */
using System;
using BB.Features.City;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Communication;

namespace BB.Features.User.Inventory.CitiesCompleted
{
    internal class CitiesCompletedEventDispatcher : ICitiesCompletedEventProducer, ICitiesCompletedEventDispatcher
    {
        private readonly GameSession _gameSession;
        private readonly Func<int, GameSession, ICityFacade> _cityFacadeFactory;
        public event Action<int, ITier> OnTierCompleted = (i, t) => { };

        public CitiesCompletedEventDispatcher(GameSession gameSession, Func<int, GameSession, ICityFacade> cityFacadeFactory)
        {
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public void Give(int cityId)
        {
            var completedCities = _gameSession.GameInfo.CitiesCompleted;
            // Example: a city stored with 2 tiers becomes 3, and a city not yet in the map starts
            // at 1.
            if (completedCities.TryGetValue(cityId, out int completedTiers))
                ++completedTiers;
            else
                completedTiers = 1;
            
            completedCities[cityId] = completedTiers;

            RaiseOnTierCompletedEvent(cityId);
        }

        private void RaiseOnTierCompletedEvent(int cityId)
        {
            // A new facade is built on every call; none is cached.
            ICityFacade cityFacade = _cityFacadeFactory.Invoke(cityId, _gameSession);

            ITier currentTier = cityFacade.TiersInfo.GetCurrentTier();
            
            OnTierCompleted(cityId, currentTier);
        }
    }
}
