/*
 * Bundles a wheel, the next level and a multiplier table into one item for the wheel info
 * provider's collector. The fields are readonly, but the dictionary they point to can still be
 * changed.
 */
using System.Collections.Generic;
using BB.Features.DailyWheel.Communication.Dto;

namespace BB.Features.DailyBonus
{
    public class DailyBonusWheelGroup
    {
        public readonly DailyBonusWheelDto DailyBonusWheel;
        public readonly int NextLevel;
        public readonly Dictionary<int, int> TrsMultipliers;

        public DailyBonusWheelGroup(
            DailyBonusWheelDto dailyBonusWheel,

            int nextLevel,
            Dictionary<int, int> trsMultipliers)
        {
            DailyBonusWheel = dailyBonusWheel;
            NextLevel = nextLevel;
            TrsMultipliers = trsMultipliers;
        }
    }
}
