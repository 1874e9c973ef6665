/*
 * Declares creation of rewards table views sized by container and reward sizes, with a TextModes
 * setting for each RewardType.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using Monosyne;
using Monosyne.Layouts.Segments;

namespace BB.Features.Rewards
{
    public interface IRewardsTableViewFactory
    {
        /// <summary>
        /// Create aligns rewards with a SegmentAlignMode on each axis. CreateLinear instead takes
        /// an AbstractStrategy per axis and returns the linear view, which also exposes paddings
        /// and spacings.
        /// </summary>
        IRewardsTableView Create(Size containerSize, Size rewardSize, SegmentAlignMode horizontalRewardsAligningMode, SegmentAlignMode verticalRewardsAligningMode, Dictionary<RewardType, TextModes> textModesSettings);
        ILinearRewardsTableView CreateLinear(Size containerSize, Size rewardSize, AbstractStrategy hStrategy, AbstractStrategy vStrategy, Dictionary<RewardType, TextModes> textModesSettings);
    }
}
