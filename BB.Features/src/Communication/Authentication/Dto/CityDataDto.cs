/*
 * Per-city data whose snake_case field names match the JSON keys: sale and carousel state, city
 * id, early access, bet limits and coin rewards.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CityDataDto
    {
        public CardSaleCityDto card_sale;

        public CarouselStateDto carousel_state;

        public int city_id;

        /// <summary>
        /// This bool is read through JankyBoolConverter instead of Newtonsoft's default bool
        /// handling.
        /// </summary>
        [JsonConverter(typeof(JankyBoolConverter))]
        public bool purchased_early_access;

        public int min_bet;

        public int reward_coins;

        public int reward_daily_coins;

        public int min_bet_total;
    }
}
