/*
 * Star progress settings attached to a CityDto through city_stars_progress.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CityStarsProgressDto
    {
        public int complete;
        public int[] milestones;
        public int unlock_milestone;
    }
}
