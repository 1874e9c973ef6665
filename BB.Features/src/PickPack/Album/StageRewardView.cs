/*
 * Reward view for a stage. It wraps the "stage_reward_cont" node of its root in a rewards
 * component, which it exposes so others can fill it.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
// ReSharper disable SuspiciousTypeConversion.Global

namespace BB.Features.PickPack.Album
{
    internal class StageRewardView : UiControl, IStageRewardView
    {
        public IRewardsComponent RewardsComponent { get; }

        public StageRewardView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("stage_reward_cont");
        }
    }
}
