/*
 * Translates city ids through the static MachinesMapping in both directions, passing unmapped ids
 * through unchanged.
 */
using BB.Features.Communication.StaticData;

namespace BB.Features.City
{
    /// <summary>
    /// The <see cref="ICityMapper"/> implementation.
    /// </summary>
    public class CityMapper : ICityMapper
    {
        readonly IStaticDataRepository _staticDataRepository;
        
        public CityMapper(IStaticDataRepository staticDataRepository)
        {
            _staticDataRepository = staticDataRepository;
        }

        public int MapIncomingId(int cityId)
        {
            if (!_staticDataRepository.MachinesMapping.TryGetValue(cityId, out var mappedId))
            {
                mappedId = cityId;
            }

            return mappedId;
        }

        /// <summary>
        /// A linear reverse search: with mapping 101→5, outgoing 5 gives 101 and outgoing 8 gives
        /// 8. If several keys map to one value, the first in enumeration order wins.
        /// </summary>
        public int MapOutgoingId(int cityId)
        {
            foreach (var machine in _staticDataRepository.MachinesMapping)
            {
                if (machine.Value == cityId)
                {
                    return machine.Key;
                }
            }

            return cityId;
        }
    }
}
