/*
 * Hosts an expanded milestone item in its placeholder and shows the item's position on a progress
 * bar whose minimum is 0. The item is kept so promo hiding can be forwarded to it. The forwarding
 * depends on which expanded item interface the item implements.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget.Milestone
{
    internal class MilestoneExpandedProgressView : UiControl, IMilestoneExpandedProgressView
    {
        private readonly ContainerNode _milestoneItemPlaceholder;
        private readonly ProgressBarNode _positionProgressBar;
        
        private IContentView _milestoneItem;

        public MilestoneExpandedProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _milestoneItemPlaceholder = rootNode.FindById<ContainerNode>("milestone_ph");
            _positionProgressBar = rootNode.FindById<ProgressBarNode>("milestone_progress");
        }

        public void SetMilestoneItem(IContentView item)
        {
            _milestoneItem = item;
            _milestoneItemPlaceholder.AddChild(item);
        }

        public void SetPositionProgress(int value, int max)
        {
            _positionProgressBar.Numeric.SetValues(0, value, max);
        }

        public void HidePromoReward()
        {
            // Only regular and jackpot expanded items have a promo to hide, and any other item
            // type is ignored.
            switch (_milestoneItem)
            {
                case IMilestoneExpandedItemView milestoneView:
                    milestoneView.HidePromoReward();
                    break;
                case IJackpotExpandedItemView jackpotView:
                    jackpotView.HidePromoReward();
                    break;
            }
        }
    }
}
