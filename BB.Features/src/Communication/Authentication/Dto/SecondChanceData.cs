/*
 * Second chance details: item id, cards left, shadow card count and purchase flag.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class SecondChanceData
    {
        /// <summary>
        /// The item id is read through AnyToIntConverter instead of plain integer mapping.
        /// </summary>
        [JsonConverter(typeof(AnyToIntConverter))]
        public int item_id;
        public int cards_left;
        public int number_shadow_cards;
        public bool enable_second_chance_purchase;
    }
}
