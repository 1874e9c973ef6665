/*
 * Wraps a reward view's scene node and exposes the rewards component found under its "reward_cont"
 * node, resolved once in the constructor.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.Blast.Common.Minigame.Views
{
    internal class BlastRewardView : UiControl, IBlastRewardView
    {
        public BlastRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            RewardComponent = rootNode.FindAndWrapWithRewardsComponent("reward_cont");
        }

        public IRewardsComponent RewardComponent { get; }
    }
}
