/*
 * Describes one winning line. The nodes match Id against a payline group's GroupId and read
 * IconsCount cells, using 1-based indices from ShowPaylineCellIds into that group's cells.
 */
using System;

namespace BB.Slots.Common.Flow.Modules.Paylines.Common.Data
{
    public class PaylineInfo
    {
        public readonly int Id;
        public readonly int IconsCount;
        public readonly long WinAmount;
        public readonly int[] ShowPaylineCellIds;

        public PaylineInfo(int id, int iconsCount, long winAmount, int[] showPaylineCellIds)
        {
            Id = id;
            IconsCount = iconsCount;
            WinAmount = winAmount;
            ShowPaylineCellIds = showPaylineCellIds;
        }

        /// <summary>
        /// Serves as a sentinel compared by reference to mean "no next payline", for example when
        /// there are no lines or a scatter follows.
        /// </summary>
        public static readonly PaylineInfo Empty = new PaylineInfo(-1, 0, 0, Array.Empty<int>());
    }
}
