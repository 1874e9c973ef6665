/*
 * Per-item data block sent by the server. Nullable fields can be null when the payload omits them.
 */
using BB.Features.Craft.Common.Communication.Dto;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using BB.Features.PickCrab.Common.Communication.Dto;

namespace BB.Features.FeaturedDocks.Dtos
{
    public class DataDto
    {
        public int card_size;
        public int flag_type;
        public int? new_count;
        public long? timer;
        public int theme_id;
        public int? available_item_type;
        /// <summary>
        /// ToModel converts bonus, tooltip_pantry_passes, gardenStatus and missionStatus only when
        /// they are non-null.
        /// </summary>
        public BonusDto bonus;
        public ChefGoldenPantryDto tooltip_pantry_passes;
        public int? progress_bar;
        /// <summary>
        /// ToModel reads a null value here as 0 and casts it to CardInfo.BadgeState.
        /// </summary>
        public int? badge_state;
        public ResourceInfoDto resource_info;
        public int? current_mission;
        public string theme_name;
        public ChefGardenStatusDto gardenStatus;
        public ChefMissionDto missionStatus;
        public CraftDto craft;
        public PickCrabFeaturedDocksDataDto pickCrab;
    }
}
