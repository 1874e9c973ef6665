/*
 * Grid entries in settings order; their city ids form the stats request that follows.
 */
namespace BB.Features.Facelift.SlotsArena.Common.Models
{
    public class SlotsArenaGridSettingModel
    {
        public readonly SlotsArenaGridCitiesModel[] CitiesModels;
        
        public SlotsArenaGridSettingModel(SlotsArenaGridCitiesModel[] citiesModels)
        {
            CitiesModels = citiesModels;
        }
    }
}
