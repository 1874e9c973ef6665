/*
 * Gives the settings for one level of a city: the player level it applies to, card cost, daub XP,
 * daily and one-off credit and coin amounts, and credit and coin rewards for first, second, third
 * and all other placings. CityDto carries these in its city_level array.
 */
using System;

namespace BB.Features.Communication.StaticData.Dto
{
    [Serializable]
    public class CityLevelDto
    {
        public int player_level;
        public int city_level;
        public int card_cost;
        public int daub_xp;
        public int daily_credits;
        public int daily_coins;
        public int credits;
        public int coins;
        public int reward_1st_credits;
        public int reward_2nd_credits;
        public int reward_3rd_credits;
        public int reward_others_credits;
        public int reward_1st_coins;
        public int reward_2nd_coins;
        public int reward_3rd_coins;
        public int reward_others_coins;
        public int avatar_frame_id;
        public int dauber_id;
        public double collection_item_value;
        public bool dynamic_rarity;
        public int achievement_id;
        public int stars;
    }
}
