/*
 * Carries the city id that each postcard badge controller is built for.
 */
namespace BB.Features.Postcard.Badges
{
    internal class PostcardBadgeParameters
    {
        public readonly int CityId;

        public PostcardBadgeParameters(int cityId)
        {
            CityId = cityId;
        }
    }
}
