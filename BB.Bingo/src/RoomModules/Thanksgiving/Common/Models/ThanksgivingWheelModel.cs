/*
 * A wheel for a mini-game level: its sectors, the picked sector values, tooltip settings and a
 * spin time limit.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.Thanksgiving.Common.Models
{
    internal class ThanksgivingWheelModel
    {
        public readonly IReadOnlyList<ThanksgivingWheelSectorModel> Sectors;
        /// <summary>
        /// Stored as plain ints, separate from the sector models.
        /// </summary>
        public readonly IReadOnlyList<int> PickedSectors;
        public readonly bool IsTooltipEnabled;
        public readonly int TooltipDurationMs;
        public readonly int SpinTimeLimitMs;

        public ThanksgivingWheelModel(
            IReadOnlyList<ThanksgivingWheelSectorModel> sectors,
            IReadOnlyList<int> pickedSectors,
            bool isTooltipEnabled,
            int tooltipDurationMs,
            int spinTimeLimitMs)
        {
            Sectors = sectors;
            PickedSectors = pickedSectors;
            IsTooltipEnabled = isTooltipEnabled;
            TooltipDurationMs = tooltipDurationMs;
            SpinTimeLimitMs = spinTimeLimitMs;
        }
    }
}
