/*
 * Checks whether a city is locked by stars or by level, given an id or a facade.
 */
namespace BB.Features.City.LockStrategies
{
    public interface ICityLockChecker
    {
        bool LockedByStars(int cityId);
        bool LockedByLevel(int cityId);
        bool LockedByLevel(ICityFacade cityFacade);
    }
}
