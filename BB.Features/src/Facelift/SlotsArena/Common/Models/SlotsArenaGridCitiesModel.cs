/*
 * Immutable city id and arena type for one grid slot, read from grid settings before the stats
 * request is made.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaGridCitiesModel
    {
        public readonly int CityId;
        public readonly SlotsArenaCityType Type;

        public SlotsArenaGridCitiesModel(int cityId, SlotsArenaCityType type)
        {
            CityId = cityId;
            Type = type;
        }
    }
}
