/*
 * Featured-system game config holding an enabled flag and an int array of filter cities.
 */
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Ixtalor.FeaturedSystemConfiguration
{
    public class IxtalorSlotCitiesConfig : GameConfigBase
    {
        public bool ixtalorEnabled;
        public int[] filterCities;
    }
}
