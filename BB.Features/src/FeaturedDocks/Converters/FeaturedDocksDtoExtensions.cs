/*
 * Turns an item DTO's data block into a FeaturedDocksDataModel. The bonus and the Chef pantry,
 * garden and mission sub-objects are each converted against the same server timestamp.
 */
using BB.Features.FeaturedDocks.Dtos;
using BB.Features.FeaturedDocks.Models;
using BB.MonosyneExt;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Communication.Dto;
using CardInfo = BB.Features.FeaturedDocks.Models.CardInfo;

namespace BB.Features.FeaturedDocks.Converters
{
    internal static class FeaturedDocksDtoExtensions
    {
        /// <summary>
        /// dto.data is dereferenced for every field, so it must be non-null here.
        /// </summary>
        public static FeaturedDocksDataModel ToModel(this ItemDto dto, long timestamp)
        {
            var badge = CardInfo.ToBadgeType(dto.data.flag_type);
            // A missing badge_state is treated as 0 before the cast, so absent data yields the
            // BadgeState whose value is zero.
            var badgeState = (CardInfo.BadgeState)(dto.data.badge_state ?? 0);
            var bonus = dto.data.bonus?.ToFeaturedDocksBonus(timestamp);
            var missionId = dto.data.current_mission;

            // Each Chef sub-model is built only when its DTO is present and is null otherwise. The
            // timestamp is converted to a DateTime separately for each of them.
            var player = dto.data.tooltip_pantry_passes != null
                ? ChefGoldenPantryModelConverter.Convert(dto.data.tooltip_pantry_passes, timestamp.ToDateTime())
                : null;
            var garden = dto.data.gardenStatus != null
                ? ChefGardenStatusModelConverter.Convert(dto.data.gardenStatus, timestamp.ToDateTime()) : null;
            var mission = dto.data.missionStatus != null
                ? ChefMissionModelConverter.Convert(dto.data.missionStatus, timestamp.ToDateTime()) : null;

            return new FeaturedDocksDataModel(badge, dto.data.new_count, dto.data.available_item_type, 
                bonus, player, dto.data.progress_bar, badgeState, missionId, garden, mission);
        }
    }
}
