/*
 * Hourly chest state from the server, plus two conversions to ChefTiersHourlyChestModel that
 * differ only in how nextCollectTime becomes a DateTime.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.MonosyneExt;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefTiersHourlyChestDto
    {
        public bool locked;
        public int openedFromTierId;
        public long? nextCollectTime;
    }

    internal static class ChefTiersHourlyChestDtoExtensions
    {
        /// <summary>
        /// Converts nextCollectTime with ToServerAdjustedDateTime against the given server time. A
        /// null nextCollectTime becomes Time.UndefinedTime.
        /// </summary>
        public static ChefTiersHourlyChestModel ToModel(this ChefTiersHourlyChestDto dto, DateTime serverTimeNow)
        {
            DateTime chestNextCollectTime = dto.nextCollectTime?.ToServerAdjustedDateTime(serverTimeNow) ?? Time.UndefinedTime;

            return new ChefTiersHourlyChestModel(
                dto.locked,
                dto.openedFromTierId,
                chestNextCollectTime
            );
        }

        /// <summary>
        /// Same as the overload above, but converts with ToDateTime and no server time reference. A
        /// null value still maps to Time.UndefinedTime.
        /// </summary>
        public static ChefTiersHourlyChestModel ToModel(this ChefTiersHourlyChestDto dto)
        {
            DateTime chestNextCollectTime = dto.nextCollectTime?.ToDateTime() ?? Time.UndefinedTime;

            return new ChefTiersHourlyChestModel(
                dto.locked,
                dto.openedFromTierId,
                chestNextCollectTime
            );
        }
    }
}
