/*
 * Badge entry with type and place strings, an achievement id and nested options.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AchievementBadgeDto
    {
        public string type;
        public string place;
        public int achievement_id;
        public AchievementBadgeOptionsDto options;

    }
}
