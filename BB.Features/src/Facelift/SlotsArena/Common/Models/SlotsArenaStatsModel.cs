/*
 * Per-city stats from the response. A grid city that is absent here gets zero players in the arena
 * model.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaStatsModel
    {
        public readonly SlotsArenaCityStatsModel[] CityStatsModels;
        
        public SlotsArenaStatsModel(SlotsArenaCityStatsModel[] slotsArenaStatsItemModels)
        {
            CityStatsModels = slotsArenaStatsItemModels;
        }
    }
}
