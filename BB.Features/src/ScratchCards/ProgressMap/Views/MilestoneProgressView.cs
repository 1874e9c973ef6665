/*
 * A wrapper placed for each milestone. It sets a progress bar to the milestone's position and
 * hosts the actual marker view in a slot, forwarding state, text, idle and animation calls to that
 * marker.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    class MilestoneProgressView : UiControl, IMilestoneProgressView
    {
        private readonly ProgressBarNode _progressBar;
        private readonly ContainerNode _milestoneItemHolder;

        private IMilestoneItemView _milestoneItemView;

        public MilestoneProgressView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _progressBar = rootNode.FindById<ProgressBarNode>("progression");
            _milestoneItemHolder = rootNode.FindById<ContainerNode>("progression_ph");
        }

        public void SetMilestoneItem(IMilestoneItemView itemView)
        {
            // The stored reference is what all forwarding uses, so calls go to the most recently
            // set item.
            _milestoneItemView = itemView;
            _milestoneItemHolder.AddChild(itemView);
        }

        public void SetPositionProgress(int value, int max, int start = 0)
        {
            // Arguments reach the bar in the order (start, value, max), the same order
            // MilestoneCompleteAnimationView uses when it resets its bar.
            _progressBar.Numeric.SetValues(start, value, max);
        }

        public void SetDescription(string description)
        {
            // Every forwarder does nothing until SetMilestoneItem has been called.
            _milestoneItemView?.SetDescription(description);
        }

        public void SetItemState(MilestoneItemStateType itemStateType)
        {
            _milestoneItemView?.SetItemState(itemStateType);
        }

        public Task ActivateAnimationAsync()
        {
            // When no item is set, this returns a completed task, so callers that await it never
            // receive null.
            return _milestoneItemView?.ActivateAnimationAsync() ?? Task.CompletedTask;
        }

        public void Idle()
        {
            _milestoneItemView?.Idle();
        }
    }
}
