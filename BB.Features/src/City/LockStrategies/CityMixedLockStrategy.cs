/*
 * Lock strategy that chooses the test by city category. Bingo cities are locked unless a city
 * ticket is held. Every other category uses the checker's level test, where a ticket also unlocks
 * the city.
 */
using BB.Features.City.Models;

namespace BB.Features.City.LockStrategies
{
    public class CityMixedLockStrategy : ICityLockStrategy
    {
        private readonly ICityLockChecker _cityLockChecker;

        public CityMixedLockStrategy(ICityLockChecker cityLockChecker)
        {
            _cityLockChecker = cityLockChecker;
        }

        public bool CheckIfLocked(ICityFacade cityFacade)
        {
            return cityFacade.City.Category == CityCategory.Bingo
                ? _cityLockChecker.LockedByStars(cityFacade.City.Id)
                : _cityLockChecker.LockedByLevel(cityFacade);
        }
    }
}
