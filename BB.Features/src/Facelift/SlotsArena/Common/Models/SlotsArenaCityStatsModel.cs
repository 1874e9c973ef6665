/*
 * Immutable players count for one city from the games stats response, matched to grid entries by
 * CityId.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaCityStatsModel
    {
        public readonly int CityId;
        public readonly int PlayersCount;

        public SlotsArenaCityStatsModel(int cityId, int playersCount)
        {
            CityId = cityId;
            PlayersCount = playersCount;
        }
    }
}
