/*
 * Declares a read-only view of a city's lock state: whether the city is locked, whether a level
 * unlocks it, which level that is, whether it unlocks the next city, and the city's model.
 */
using BB.Features.City.Models;

namespace BB.Features.City.LockInfo
{
    public interface ICityLockInfo
    {
        bool IsUnlockedByLevel { get; }
        int UnlockLevel { get; }
        bool UnlocksNextCity { get; }
        bool Locked { get; }
        CityModel City { get; }
    }
}
