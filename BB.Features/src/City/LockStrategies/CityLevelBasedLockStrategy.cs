/*
 * Lock strategy that applies the shared checker's level test to every city, so a city is locked
 * only when it is neither unlocked by level nor covered by a city ticket.
 */
namespace BB.Features.City.LockStrategies
{
    public class CityLevelBasedLockStrategy : ICityLockStrategy
    {
        private readonly ICityLockChecker _cityLockChecker;

        public CityLevelBasedLockStrategy(ICityLockChecker cityLockChecker)
        {
            _cityLockChecker = cityLockChecker;
        }

        public bool CheckIfLocked(ICityFacade cityFacade)
        {
            return _cityLockChecker.LockedByLevel(cityFacade);
        }
    }
}
