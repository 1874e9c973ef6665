/*
 * Converts a bonus DTO into its model. The optional raw timer becomes a server-adjusted DateTime,
 * or Time.UndefinedTime when the server sent no timer.
 */
using BB.Features.FeaturedDocks.Models;
using BB.MonosyneExt;

namespace BB.Features.FeaturedDocks.Dtos
{
    internal static class BonusDtoExtensions
    {
        public static FeaturedDocksBonusModel ToFeaturedDocksBonus(this BonusDto dto, long serverTimestamp)
        {
            var timer = dto.timer.HasValue
                ? dto.timer.Value.ToServerAdjustedDateTime(serverTimestamp)
                : Time.UndefinedTime;

            return new FeaturedDocksBonusModel(dto.available, timer, dto.tierId);
        }
    }
}
