/*
 * Boost payload where city_id 0 means no city and a null tooltipData falls back to
 * tooltip_description.
 */
using BB.Features.Communication.Rewards.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.Store.Communication.Dtos
{
    public class StoreBoostDto
    {
        public int city_id;

        public long date_activated;

        public long expiration;

        public int type_id;

        public string name;

        public string tooltip_description;

        public TooltipDataDto tooltipData;
    }
}
