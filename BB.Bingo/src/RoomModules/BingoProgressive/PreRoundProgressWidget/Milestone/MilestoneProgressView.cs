/*
 * Hosts a milestone item in its placeholder and shows the item's position on a progress bar.
 * Unlike the expanded variant, the bar's start is supplied by the caller, so start 10, value 15
 * and max 20 show a 10..20 range filled halfway.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class MilestoneProgressView : UiControl, IMilestoneProgressView
    {
        private readonly ContainerNode _milestoneItemPlaceholder;
        private readonly ProgressBarNode _positionProgressBar;

        public MilestoneProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneItemPlaceholder = rootNode.FindById<ContainerNode>("milestone_ph");
            _positionProgressBar = rootNode.FindById<ProgressBarNode>("milestone_progress");
        }

        public void SetMilestoneItem(IContentView itemView)
        {
            _milestoneItemPlaceholder.AddChild(itemView);
        }

        public void SetPositionProgress(int start, int value, int max)
        {
            _positionProgressBar.Numeric.SetValues(start, value, max);
        }
    }
}
