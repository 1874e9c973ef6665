/*
 * Decides whether a city is locked, using the session's CityTickets list as the override. The star
 * check locks any city whose id has no ticket. The level check locks a city only when its facade
 * says it is not unlocked by level and it also has no ticket. The id overload builds a facade
 * through the injected factory and then runs the facade overload.
 */
using System;
using BB.Features.City.Models;
using BB.Features.Communication;

namespace BB.Features.City.LockStrategies
{
    
    public class CityLockChecker : ICityLockChecker
    {
        private readonly GameSession _gameSession;
        /// <summary>
        /// Turns a city id into a facade and is called only by the id overload of LockedByLevel.
        /// </summary>
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public CityLockChecker(GameSession gameSession, Func<int, ICityFacade> cityFacadeFactory)
        {
            _gameSession = gameSession;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public bool LockedByStars(int cityId)
        {
            return !_gameSession.GameInfo.CityTickets.Contains(cityId);
        }

        public bool LockedByLevel(int cityId)
        {
            var cityFacade = _cityFacadeFactory.Invoke(cityId);
            return LockedByLevel(cityFacade);
        }

        public bool LockedByLevel(ICityFacade cityFacade)
        {
            return !cityFacade.IsUnlockedByLevel &&
                   !_gameSession.GameInfo.CityTickets.Contains(cityFacade.City.Id);
        }
    }
}
