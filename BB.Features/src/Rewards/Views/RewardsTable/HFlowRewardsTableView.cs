/*
 * Lays out reward views in a horizontal flow group. It hands an HFlowLayoutGroupNode to the shared
 * rewards-table base and sets equal 10-unit spacing on both axes. Its write-only alignment setters
 * forward directly to that group.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Rewards.Views.RewardsTable
{
    public class HFlowRewardsTableView : RewardsTableViewBase<HFlowLayoutGroupNode>, IRewardsTableView
    {
        private const int RewardsSpacing = 10;

        public HFlowRewardsTableView(Game game, IUiFactory uiFactory)
            : base(game, uiFactory, new HFlowLayoutGroupNode(game))
        {
            LayoutGroupNode.LayoutGroup.Spacing = new Size(RewardsSpacing,RewardsSpacing);
        }

        public SegmentAlignMode HorizontalRewardsAlignMode 
        { 
            set { LayoutGroupNode.LayoutGroup.HorizontalAlign = value; } 
        }

        public SegmentAlignMode VerticalRewardsAlignMode 
        { 
            set { LayoutGroupNode.LayoutGroup.VerticalAlign = value; } 
        }
    }
}
