/*
 * Wheel fetch response that exposes its data only as an IDataEnumerator of DailyBonusWheelGroup,
 * implemented explicitly.
 */
using System.Collections.Generic;
using BB.Features.Communication;
using BB.Features.DailyBonus;
using BB.Features.DailyWheel.Communication.Dto;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.DailyWheel.Communication.Models
{
    public class WheelResponse : IDataEnumerator<DailyBonusWheelGroup>
    {
        public DailyBonusWheelDto wheel;
        public int next_level;
        public Dictionary<int, int> trs_multipliers;
        public RenderingDto[] feature_structures;

        IEnumerable<DailyBonusWheelGroup> IDataEnumerator<DailyBonusWheelGroup>.Enumerate()
        {
            // A missing wheel yields nothing; otherwise one group combines wheel, next_level and
            // trs_multipliers.
            if (wheel != null)
            {
                yield return new DailyBonusWheelGroup(wheel, next_level, trs_multipliers);
            }
        }
    }
}
