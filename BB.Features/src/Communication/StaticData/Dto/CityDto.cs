/*
 * Describes one city: its ordering, unlock level, costs, time window, its links to other cities
 * and its nested level, tier, collection and star data. StaticDataRepository indexes cities by id
 * in City, and that same map resolves the ids held by next_city_ids and previous_city_ids.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CityDto
    {
        public int id;
        public string name;
        public string prefix;
        public string description;
        public string category;
        public string type;
        public string sub_type;
        public int city_order;
        public int level_required;
        public int max_balls_to_start;
        public int powerups_enabled;
        public int card_to_jackpot_ratio;
        public int map_section_id;
        public int parent_city_id;
        public int card_cost;
        public int rank;
        public double collection_item_value;
        public long date_start;
        public long date_end;
        public int city_config_id;
        public int elite_date_start;
        public int elite_date_end;
        /// <summary>
        /// Both arrays hold other cities' id values, so each entry is a key into the repository's
        /// City map.
        /// </summary>
        public int[] next_city_ids;
        public int[] previous_city_ids;
        public bool is_tournament;
        public bool isMultipleTurnIn;
        public bool isSegmented;
        public int collection_type;

        public CityLevelDto[] city_level;
        public TierDto[] tiers;
        public CollectionDto[] collections;
        public string[] winning_patterns;
        public CityStarsProgressDto city_stars_progress;
        public MergedCityInfoDto merged_city_info;
    }
}
