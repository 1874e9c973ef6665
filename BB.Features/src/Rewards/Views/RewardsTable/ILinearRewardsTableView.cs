/*
 * Extends the rewards table view with write-only layout paddings and integer spacings for the
 * horizontal and vertical axes.
 */
using Monosyne;

namespace BB.Features.Rewards.Views.RewardsTable
{
    public interface ILinearRewardsTableView : IRewardsTableView
    {
        Size HorizontalLayoutPadding { set; }
        Size VerticalLayoutPadding { set; }
        int HorizontalSpacing { set; }
        int VerticalSpacing { set; }
    }
}
