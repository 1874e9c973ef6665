/*
 * Gives IRewardsTableViewFactory a Create overload with the parameter names hAlign, vAlign and
 * textModeSettings; it passes all five arguments, in the same order, straight to the factory's own
 * Create.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Views.RewardsTable;
using BB.Utils;
using Monosyne;
using Monosyne.Layouts.Segments;

namespace BB.Features.Rewards
{
    /// <summary>
    /// The form the inventory's achievement popup calls IRewardsTableViewFactory.Create with (hAlign:, vAlign:, textModeSettings:).
    /// </summary>
    public static class RewardsTableViewFactoryExtensions
    {
        public static IRewardsTableView Create(this IRewardsTableViewFactory factory, Size containerSize, Size rewardSize,
            SegmentAlignMode hAlign, SegmentAlignMode vAlign, Dictionary<RewardType, TextModes> textModeSettings)
        {
            return factory.Create(containerSize, rewardSize, hAlign, vAlign, textModeSettings);
        }
    }
}
