/*
 * Three int options for an achievement badge: album id, restaurant id and subtype.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AchievementBadgeOptionsDto
    {
        public int album_id;
        public int restaurant_id;
        public int subtype;
    }
}
