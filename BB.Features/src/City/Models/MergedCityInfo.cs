/*
 * Holds a merge flag and a tooltip duration. Empty is one shared instance that means not merged
 * with zero duration, and it can be used in place of null.
 */
using System;

namespace BB.Features.City.Models
{
    public class MergedCityInfo
    {
        public static readonly MergedCityInfo Empty = new MergedCityInfo(false, TimeSpan.Zero);
        public readonly bool IsCityMerged;
        public readonly TimeSpan TooltipDuration;

        public MergedCityInfo(
            bool isCityMerged, 
            TimeSpan tooltipDuration)
        {
            IsCityMerged = isCityMerged;
            TooltipDuration = tooltipDuration;
        }
    }
}
