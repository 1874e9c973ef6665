/*
 * Links an achievement to a city; the repository keys these by achievement_id.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CityAchievementDto
    {
        public int city_id;
        public int achievement_id;
    }
}
