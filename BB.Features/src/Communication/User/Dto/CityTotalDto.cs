/*
 * Carries a user count for one city, keyed by its city id.
 */
namespace BB.Features.Communication.User.Dto
{
    public class CityTotalDto
    {
        public int city_id;
        public int total_users;
    }
}
