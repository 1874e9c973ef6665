/*
 * Settings for the rewards controller: the city, the reward size, alignments and text modes per
 * reward type. By default rewards align horizontally to Max, no text modes are set, and frames and
 * daubers the player owns are shown.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Utils;
using Monosyne;
using Monosyne.Layouts.Segments;

namespace BB.Features.Rewards
{
    public class RewardsControllerParameters
    {
        public int                             CityId;
        public Size                            RewardSize;
        public SegmentAlignMode                VerticalRewardsAlignMode;
        public SegmentAlignMode                HorizontalRewardsAlignMode = SegmentAlignMode.Max;
        public Dictionary<RewardType, TextModes> TextModesSettings   = new Dictionary<RewardType, TextModes>();

        public bool ShowOwn = true;
    }
}
