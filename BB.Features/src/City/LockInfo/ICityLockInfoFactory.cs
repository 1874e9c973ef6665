/*
 * Declares how lock info is built for a city model within a game session.
 */
using BB.Features.City.Models;
using BB.Features.Communication;

namespace BB.Features.City.LockInfo
{
    public interface ICityLockInfoFactory
    {
        ICityLockInfo Create(CityModel cityModel, GameSession session);
    }
}
