/*
 * One immutable arena grid entry that joins the city id and type from grid settings with the
 * players count taken from stats.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaCityModel
    {
        public readonly int CityId;
        public readonly SlotsArenaCityType Type;
        public readonly int PlayersCount;

        public SlotsArenaCityModel(int cityId, SlotsArenaCityType type, int playersCount)
        {
            CityId = cityId;
            PlayersCount = playersCount;
            Type = type;
        }
    }
}
