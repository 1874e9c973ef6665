/*
 * Carries the city id from the converter to the navigator, which checks and maps it.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.City.GameLinks.Models
{
    internal class CityLinkActionData : LinkActionData
    {
        public readonly int CityId;

        public CityLinkActionData(int cityId)
        {
            CityId = cityId;
        }
    }
}
