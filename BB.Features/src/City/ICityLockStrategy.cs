/*
 * Strategy that decides from an ICityFacade whether a city is locked.
 */
namespace BB.Features.City
{
    public interface ICityLockStrategy
    {
        bool CheckIfLocked(ICityFacade cityFacade);
    }
}
