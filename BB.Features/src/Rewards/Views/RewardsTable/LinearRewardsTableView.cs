/*
 * Lays out reward views with a LinearLayoutGroupNode built from the given horizontal and vertical
 * strategies, and passes it to the shared rewards-table base, which adds the items. Every property
 * is write-only and forwards straight to the node's LinearLayoutGroup, so values take effect on
 * that group and are not stored here.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Layouts.Segments;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Rewards.Views.RewardsTable
{
    public class LinearRewardsTableView : RewardsTableViewBase<LinearLayoutGroupNode>, ILinearRewardsTableView
    {
        public LinearRewardsTableView(Game game, IUiFactory uiFactory, AbstractStrategy hStrategy, AbstractStrategy vStrategy)
            : base(game, uiFactory, new LinearLayoutGroupNode(game, hStrategy, vStrategy))
        {
        }

        public Size HorizontalLayoutPadding 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.HorizontalPadding = value; } 
        }

        public Size VerticalLayoutPadding 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.VerticalPadding = value; } 
        }

        public int HorizontalSpacing 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.HorizontalSpacing = value; } 
        }

        public int VerticalSpacing 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.VerticalSpacing = value; } 
        }

        public SegmentAlignMode HorizontalAlignment 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.HorizontalAlign = value; } 
        }

        public SegmentAlignMode VerticalAlignment 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.VerticalAlign = value; } 
        }

        /// <summary>
        /// Writes the same HorizontalAlign as HorizontalAlignment, so whichever of the two is set
        /// last wins; VerticalRewardsAlignMode and VerticalAlignment pair up the same way.
        /// </summary>
        public SegmentAlignMode HorizontalRewardsAlignMode 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.HorizontalAlign = value; } 
        }

        public SegmentAlignMode VerticalRewardsAlignMode 
        { 
            set { LayoutGroupNode.LinearLayoutGroup.VerticalAlign = value; } 
        }
    }
}
