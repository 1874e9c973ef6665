/*
 * Serializable static tier entry. It includes its city levels and a recompletion flag.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class TierDto
    {
        public string name;
        public int number;
        public int achievement_id;
        public int collection_number;
        public bool is_recomplete;
        public CityLevelDto[] city_levels;
    }
}
