/*
 * City card sale window with start and end as longs, a second-chance discount, header and
 * description texts, and an int array of card discounts.
 */
using BB.Features.Communication.Converters;
using Newtonsoft.Json;

namespace BB.Features.Communication.Authentication.Dto
{
    public class CardSaleCityDto
    {
        public long date_end;
        public long date_start;
        public int second_chance_discount;
        public string description;
        public string header;
        public int[] card_discount;
    }
}
