/*
 * A milestone marker with an added rewards component over the "rewards_cont" node.
 * ProgressMapMilestonesBuilder fills that component before nesting the marker in a progress view.
 */
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.ScratchCards.ProgressMap.Views
{
    class MilestoneItemWithRewardsView : MilestoneItemView, IMilestoneItemWithRewardsView
    {
        public MilestoneItemWithRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // Created once in the constructor, so the getter-only property always returns this
            // same instance.
            ProgressionRewardsComponent = new RewardsComponent(rootNode.FindById("rewards_cont"));
        }

        public IRewardsComponent ProgressionRewardsComponent { get; }
    }
}
