/*
 * Result of the grid data request: one city model for each grid entry, kept in grid order.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaModel
    {
        public readonly SlotsArenaCityModel[] CitiesModels;

        public SlotsArenaModel(SlotsArenaCityModel[] citiesModels)
        {
            CitiesModels = citiesModels;
        }
    }
}
