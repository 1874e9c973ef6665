/*
 * Builds a CityLockInfo for a given city and session, supplying the static data repository held by
 * the factory so callers pass only the per-call pair.
 */
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;

namespace BB.Features.City.LockInfo
{
    public class CityLockInfoFactory : ICityLockInfoFactory
    {
        private readonly IStaticDataRepository _staticDataRepository;

        public CityLockInfoFactory(IStaticDataRepository staticDataRepository)
        {
            _staticDataRepository = staticDataRepository;
        }
        
        public ICityLockInfo Create(CityModel cityModel,GameSession session)
        {
            return new CityLockInfo(cityModel,session,_staticDataRepository);
        }
    }
}
